/*
 * A message for cmessage_center: a type name and its string arguments.
 */
using System.Collections.Generic;

public class s_message
{
	public string m_type;
	public List<string> m_string = new List<string>();
}
