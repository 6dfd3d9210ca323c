using UnityEngine;

/// <summary>The body's turn and lean: only the y and z of its localEulerAngles.</summary>
public class body_mode_yz : act_mode
{
	protected override string modeName
	{
		get { return "body_mode"; }
	}

	protected override Vector3 getValue()
	{
		Vector3 angles = m_target.localEulerAngles;
		return new Vector3(0, angles.y, angles.z);
	}

	/// <summary>Right turns right, within the spine's limits; the lean stays.</summary>
	protected override void drag(float horizontal, float vertical)
	{
		setValue(new Vector3(0, limit("spine", 1, horizontal), m_target.localEulerAngles.z));
	}

	protected override void setValue(Vector3 value)
	{
		Vector3 angles = m_target.localEulerAngles;
		angles.y = value.y;
		angles.z = value.z;
		m_target.localEulerAngles = angles;
	}
}
