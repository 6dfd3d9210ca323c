using UnityEngine;

/// <summary>Pop-up list of the film play modes; its buttons are named after the modes.</summary>
public class ActPopUpList : MonoBehaviour
{
	public GameObject[] m_buttons;
	public bool m_bIsShow = false;

	void click(GameObject obj)
	{
		if (System.Array.IndexOf(m_buttons, obj) >= 0)
		{
			FilmManager._instance.selectedPlayMode(obj.name);
			showList(false);
		}
		else if (obj == gameObject)
		{
			showList(!m_bIsShow);
		}
	}

	public void restoreDefault()
	{
		showList(false);
		FilmManager._instance.selectedPlayMode("pose_mode");
	}

	void showList(bool show)
	{
		for (int i = 0; i < m_buttons.Length; i++)
		{
			m_buttons[i].SetActive(show);
		}
		m_bIsShow = show;
	}
}
