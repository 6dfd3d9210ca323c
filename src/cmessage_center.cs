using System.Collections.Generic;
using UnityEngine;

public class cmessage_center : MonoBehaviour
{
	public static cmessage_center _instance = null;
	List<s_message> m_messages = new List<s_message>();
	List<IMessage> m_handles = new List<IMessage>();

	// _instance is not cleared in OnDestroy: handlers still remove themselves in their own OnDestroy,
	// and a destroyed instance compares equal to null, so the next scene's Awake replaces it.
	void Awake()
	{
		if (_instance == null) _instance = this;
	}
	public void add_message(s_message message)
	{
		m_messages.Add(message);
	}
	public void add_handle(IMessage handle)
	{
		if (!m_handles.Contains(handle)) m_handles.Add(handle);
	}
	public void remove_handle(IMessage handle)
	{
		m_handles.Remove(handle);
	}
	void Update()
	{
		// Messages queued by a handler are handed out in the same frame.
		while (m_messages.Count > 0)
		{
			s_message message = m_messages[0];
			m_messages.RemoveAt(0);
			List<IMessage> handles = new List<IMessage>(m_handles);
			for (int i = 0; i < handles.Count; i++)
			{
				handles[i].message(message);
			}
		}
	}
}
