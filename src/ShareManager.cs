using UnityEngine;

public class ShareManager : MonoBehaviour
{
	public static ShareManager _instance = null;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	/// <summary>Makeup is shared as a code on the clipboard.</summary>
	public void openSharePanel(eFileType type, GameObject target)
	{
		if (type == eFileType.MAKEUP)
		{
			string data = MakeupPage._instance.getMakeupData();
			GUIUtility.systemCopyBuffer = data;
			MakeupPage._instance.getClipboardText(data);
		}
	}

	/// <summary>Opens the file folder of that type with its import panel up.</summary>
	public void openImportPanel(eFileType type, GameObject target)
	{
		FileFolder folder = FileManager._instance.m_folder;
		folder.openFileFolder(type, target);
		folder.import(folder.m_btImput);
	}
}
