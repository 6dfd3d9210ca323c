/*
 * The main menu: click gets the pressed button and compares its name, then hides this menu's m_gui
 * and shows the matching page through that page's static _instance, so every page must be awake
 * before a button is pressed.
 */
using UnityEngine;

public class main_gui : MonoBehaviour
{
	public static main_gui _instance = null;
	public GameObject m_gui;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	void click(GameObject obj)
	{
		// Any other name does nothing, and the menu stays open.
		if (obj.name == "bt_makeup")
		{
			m_gui.SetActive(false);
			MakeupPage._instance.m_gui.SetActive(true);
		}
		else if (obj.name == "bt_photo")
		{
			m_gui.SetActive(false);
			photo_page._instance.m_gui.SetActive(true);
		}
		else if (obj.name == "bt_pose")
		{
			m_gui.SetActive(false);
			PosePage._instance.m_gui.SetActive(true);
		}
		else if (obj.name == "bt_sing")
		{
			m_gui.SetActive(false);
			if (FilmManager._instance.m_IsCourse)
			{
				// First visit: the example song plays as a tutorial; FilmManager shows the menu again at its end.
				FilmManager._instance.m_playMode.SetActive(true);
				SingPage._instance.playCourse();
			}
			else
			{
				SingPage._instance.m_gui.SetActive(true);
			}
		}
	}
}
