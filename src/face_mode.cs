using UnityEngine;

/// <summary>The expression track: the weight 0..100 of the face mesh's blend shape after the mouth's, on the target's face.</summary>
public class face_mode : act_mode
{
	protected override string modeName
	{
		get { return "face_mode"; }
	}

	face girlFace
	{
		get { return m_target.GetComponent<face>(); }
	}

	protected override Vector3 getValue()
	{
		return new Vector3(girlFace.m_face.GetBlendShapeWeight(girlFace.m_mouthShape + 1), 0, 0);
	}

	protected override void setValue(Vector3 value)
	{
		girlFace.m_face.SetBlendShapeWeight(girlFace.m_mouthShape + 1, value.x);
	}

	/// <summary>0 at the centre, 100 at the right edge, nothing to the left.</summary>
	protected override void drag(float horizontal, float vertical)
	{
		setValue(new Vector3(Mathf.Clamp01(horizontal) * 100, 0, 0));
	}
}
