using UnityEngine;

/// <summary>The head track (head bone) and the eye track (the node holding both eyes): their localEulerAngles.</summary>
public class head_mode : act_mode
{
	protected override string modeName
	{
		get { return "head_mode"; }
	}

	/// <summary>Up looks up, right turns right, within the head's limits.</summary>
	protected override void drag(float horizontal, float vertical)
	{
		setValue(new Vector3(limit("head", 0, -vertical), limit("head", 1, horizontal), 0));
	}
}
