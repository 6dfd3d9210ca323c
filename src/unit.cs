using UnityEngine;

/// <summary>A character: its makeup textures go on the face material.</summary>
public class unit : MonoBehaviour
{
	public Renderer m_face;

	public void setLipGloss(string res)
	{
		setFaceTexture("_LipTex", res);
	}

	public void setEyeBrow(string res)
	{
		setFaceTexture("_BrowTex", res);
	}

	public void setEyeShadow(string res)
	{
		setFaceTexture("_ShadowTex", res);
	}

	public void setFaceTexture(string name, string res)
	{
		m_face.material.SetTexture(name, Resources.Load(res) as Texture);
	}
}
