/*
 * Routes the pose page's button names to other singletons. bt_main swaps this page's m_gui for the
 * main menu's. The folder buttons call PoseManager or FileManager, passing m_gui to the file
 * dialogs.
 */
using UnityEngine;

/// <summary>The pose page: reset the pose, save it, open the list of saved poses.</summary>
public class PosePage : MonoBehaviour
{
	public static PosePage _instance = null;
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
		if (obj.name == "bt_main")
		{
			main_gui._instance.m_gui.SetActive(true);
			m_gui.SetActive(false);
		}

		// Posted after every click, whichever button it was, bt_main included.
		s_message message = new s_message();
		message.m_type = "Click_Any_Button";
		cmessage_center._instance.add_message(message);
	}

	public void folderEvent(GameObject go)
	{
		if (go.name == "new")
		{
			PoseManager._instance.resetPose();
		}
		else if (go.name == "save")
		{
			FileManager._instance.m_save.openPoseDialog(m_gui);
		}
		else if (go.name == "list")
		{
			FileManager._instance.m_folder.openFileFolder(eFileType.POSE, m_gui);
		}
	}
}
