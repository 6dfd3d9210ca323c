/*
 * Runs the delegate set in the inspector and stops sound when a release lands on a collider named
 * "ball". The collider is found with a ray from the main camera through the mouse position.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnMouseCilick : MonoBehaviour
{
	public MonoBehaviour m_DelegateTarget;
	public string m_MethodName;
	private List<EventDelegate> m_list = new List<EventDelegate>();
	private int m_fingerCount;

	void Start()
	{
		EventDelegate ed = new EventDelegate();
		ed.target = m_DelegateTarget;
		ed.methodName = m_MethodName;
		m_list.Add(ed);
	}
	void Update()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit  hit;

		if (isClick () && Physics.Raycast(ray, out hit))
		{
			Debug.Log(hit.collider.name);
			if(hit.collider.name == "ball")
			{
				EventDelegate.Execute(m_list);
                sys._instance.stop_sound();
            }
		}
		m_fingerCount = Input.touchCount;
	}

	bool isClick()
	{
		if( Application.platform == RuntimePlatform.WindowsEditor )
		{
			if(Input.GetMouseButtonUp(0))
			{
				return true;
			}
			return false;
		}
		else
		{
			// Off the Windows editor, a release is detected as the touch count dropping below last
			// frame's count, which Update stores after each check.
			return Input.touchCount < m_fingerCount;
		}
	}
}
