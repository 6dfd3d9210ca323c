/*
 * Fades a full-screen mask in and out by animating the alpha of its material's _TintColor each
 * frame. m_alpha.x holds the current alpha and m_alpha.y the target, with -1 meaning no target.
 * maskIn aims at 1 and runs its queued callback once fully opaque; maskOut aims at 0 and
 * deactivates the mask when it gets there.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaskManager : MonoBehaviour
{
	public static MaskManager _instance = null;
	public GameObject m_gui;

	bool m_update = false;
	float m_speed = 1.0f;
	Vector2 m_alpha = new Vector2();
	/// <summary>
	/// Callbacks for the current fade-in; maskIn replaces them, and they run once and are cleared
	/// when the fade reaches its target.
	/// </summary>
	List<EventDelegate> m_eventList = new List<EventDelegate>();

	void Awake()
	{
		if( _instance == null ) _instance = this;

		m_alpha.y = -1.0f;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			Destroy( gameObject );
			_instance = null;
		}
	}

	public void maskIn( EventDelegate target = null)
	{
		m_eventList.Clear();
		if(target!=null)
		{
			m_eventList.Add(target);
		}
		m_alpha.y = 1.0f;
		m_gui.SetActive(true);
		m_update = true;
		Debug.Log("mask ui set maskIn");
	}
	public void maskOut()
	{
		m_alpha.y = 0.0f;
		m_gui.SetActive(true);
		m_update = true;
		Debug.Log("mask ui set maskOut");
	}
	private void eventCut()
	{
		EventDelegate.Execute(m_eventList);
		m_eventList.Clear();
	}
	void Update()
	{
		if( !m_gui.activeSelf ) return;

		if( m_update )
		{
			if( m_alpha.y == 0.0f  && m_alpha.x == 0.0f )
			{
				Debug.Log("mask ui set false");
				m_gui.SetActive(false);
				m_update = false;
			}
			if( m_alpha.x > m_alpha.y )
			{
				// Alpha moves by deltaTime/m_speed per frame, so with m_speed 1 a full fade
				// between 0 and 1 takes about one second.
				m_alpha.x -= Time.deltaTime/m_speed;
				if( m_alpha.x <= 0  )
				{
					Debug.Log("mask ui set false");
					m_gui.SetActive(false);
					m_update = false;
					m_alpha.x = 0;
					m_alpha.y = -1.0f;
				}
			}
			else if( m_alpha.x < m_alpha.y )
			{
				m_alpha.x += Time.deltaTime/m_speed;
				if( m_alpha.x > m_alpha.y )
				{
					m_alpha.x = m_alpha.y;
					m_update = false;
					m_alpha.y = -1.0f;
					eventCut();
				}
			}

			if( m_gui.activeSelf )
			{
				Color color = m_gui.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
				color.a = m_alpha.x;
				m_gui.GetComponent<MeshRenderer>().material.SetColor("_TintColor",color);
			}
		}
	}
}
