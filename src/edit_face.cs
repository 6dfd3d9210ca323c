using System.Collections.Generic;
using UnityEngine;

/// <summary>Face sliders 0..30 (-1..1, PlayerPrefs "editRoles"+id) shown as the blend shapes of the same index.</summary>
public class edit_face : MonoBehaviour
{
	public SkinnedMeshRenderer m_face;
	public Dictionary<int, float> m_dicEditValue = new Dictionary<int, float>();

	void Awake()
	{
		for (int i = 0; i <= 30; i++)
		{
			m_dicEditValue[i] = PlayerPrefs.GetFloat("editRoles" + i);
		}
	}

	void Start()
	{
		update_face();
	}

	/// <summary>Slider value 0..1 of the row named by the id.</summary>
	public void messageSendTest(float value, GameObject row)
	{
		int id = int.Parse(row.name);
		float v = Mathf.Clamp(value * 2 - 1, -1f, 1f);
		m_dicEditValue[id] = v;
		update_face();
	}

	/// <summary>Shows the values and keeps them for the next run.</summary>
	public void update_face()
	{
		foreach (KeyValuePair<int, float> kvp in m_dicEditValue)
		{
			PlayerPrefs.SetFloat("editRoles" + kvp.Key, kvp.Value);
			m_face.SetBlendShapeWeight(kvp.Key, (kvp.Value + 1) * 50);
		}
	}
}
