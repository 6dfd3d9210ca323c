using UnityEngine;

/// <summary>The body's bend forward and back: only the x of its localEulerAngles.</summary>
public class body_mode_x : act_mode
{
	protected override string modeName
	{
		get { return "body_mode"; }
	}

	protected override Vector3 getValue()
	{
		return new Vector3(m_target.localEulerAngles.x, 0, 0);
	}

	/// <summary>Up bends back, within the spine's limits.</summary>
	protected override void drag(float horizontal, float vertical)
	{
		setValue(new Vector3(limit("spine", 0, -vertical), 0, 0));
	}

	protected override void setValue(Vector3 value)
	{
		Vector3 angles = m_target.localEulerAngles;
		angles.x = value.x;
		m_target.localEulerAngles = angles;
	}
}
