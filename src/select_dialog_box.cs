using UnityEngine;

/// <summary>A question with an ok and a cancel button, each running its delegate after the dialog closes.</summary>
public class select_dialog_box : MonoBehaviour
{
	public static select_dialog_box _instance = null;
	public GameObject m_gui;
	EventDelegate m_ok;
	EventDelegate m_cancel;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void openSelectDialogBox(string title, string content, string okText, string cancelText, EventDelegate ok, EventDelegate cancel)
	{
		m_gui.transform.Find("title").GetComponent<UILabel>().text = title;
		m_gui.transform.Find("content").GetComponent<UILabel>().text = content;
		m_gui.transform.Find("ok/Label").GetComponent<UILabel>().text = okText;
		m_gui.transform.Find("cancel/Label").GetComponent<UILabel>().text = cancelText;
		m_ok = ok;
		m_cancel = cancel;
		m_gui.SetActive(true);
	}

	void click(GameObject obj)
	{
		EventDelegate ed = null;
		if (obj.name == "ok")
		{
			ed = m_ok;
		}
		else if (obj.name == "cancel")
		{
			ed = m_cancel;
		}
		else
		{
			return;
		}
		// Cleared first: the delegate may open this dialog again with new ones.
		m_ok = null;
		m_cancel = null;
		m_gui.SetActive(false);
		if (ed != null)
		{
			ed.Execute();
		}
	}
}
