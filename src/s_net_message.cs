/// <summary>
/// Carries only a message type name, with no arguments.
/// </summary>
public class s_net_message
{
	public string m_type;
}
