using System;
using System.IO;
using UnityEngine;

/// <summary>The song page: record a new song, save it, open the list, play it.</summary>
public class SingPage : MonoBehaviour
{
	public static SingPage _instance = null;
	public GameObject m_gui;
	/// <summary>The example song of the first-time tutorial, shipped under Resources/sing.</summary>
	public string m_courseName = "example";

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void showBtPlay()
	{
		m_gui.transform.Find("bt_play").gameObject.SetActive(true);
	}

	public void showSingMode()
	{
		m_gui.SetActive(true);
	}

	void click(GameObject obj)
	{
		if (obj.name == "bt_main")
		{
			m_gui.SetActive(false);
			main_gui._instance.m_gui.SetActive(true);
		}
		else if (obj.name == "bt_play")
		{
			m_gui.SetActive(false);
			FilmManager._instance.m_playMode.SetActive(true);
			FilmManager._instance.stopFilmPlay();
			FilmManager._instance.startFilmPlay();
		}

		s_message message = new s_message();
		message.m_type = "Click_Any_Button";
		cmessage_center._instance.add_message(message);
	}

	public void folderEvent(GameObject go)
	{
		if (go.name == "new")
		{
			// The page stays up under the dialog and the recording, so its play button is there when endRecord stops it.
			FilmManager._instance.createNewFilm();
		}
		else if (go.name == "save")
		{
			FileManager._instance.saveSingFile(m_gui);
		}
		else if (go.name == "list")
		{
			FileManager._instance.m_folder.openFileFolder(eFileType.SING, m_gui);
		}
	}

	/// <summary>Copies the shipped example song into persistentDataPath/sing if missing, then plays it.</summary>
	public void playCourse()
	{
		string src = Path.Combine(AppContext.BaseDirectory, "Resources", "sing", m_courseName);
		string dst = Application.persistentDataPath + "/sing/" + m_courseName;
		Directory.CreateDirectory(dst);
		if (Directory.Exists(src))
		{
			foreach (string file in Directory.GetFiles(src))
			{
				string target = Path.Combine(dst, Path.GetFileName(file));
				if (!File.Exists(target) || new FileInfo(target).Length == 0)
				{
					File.Copy(file, target, true);
				}
			}
		}
		FilmManager._instance.playExample(m_courseName);
		FilmManager._instance.m_progressScale = 1.0f / FilmSoundPart._instance.m_record_time;
	}
}
