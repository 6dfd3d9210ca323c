/// <summary>
/// Holds a name with its int type number.
/// </summary>
public class sBoothTypes
{
	public string sName;
	public int iType;
}
