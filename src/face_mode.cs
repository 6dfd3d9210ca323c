/// <summary>The expression track: the localEulerAngles of the Transform that stands for the face expression.</summary>
public class face_mode : act_mode
{
	protected override string modeName
	{
		get { return "face_mode"; }
	}
}
