/// <summary>The head track (head bone) and the eye track (the node holding both eyes): their localEulerAngles.</summary>
public class head_mode : act_mode
{
	protected override string modeName
	{
		get { return "head_mode"; }
	}
}
