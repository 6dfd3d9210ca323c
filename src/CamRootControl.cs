/*
 * Moves the camera root to m_makeupPos and back to where it was, and registers the first instance
 * to wake as _instance until it is destroyed.
 */
using UnityEngine;

/// <summary>On the camera root: the makeup close-up and back.</summary>
public class CamRootControl : MonoBehaviour
{
	public static CamRootControl _instance = null;
	public Camera m_PhotoCamera;
	public Vector3 m_makeupPos;
	Vector3 m_homePos;
	bool m_isClose;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void MoveCamForMakeup()
	{
		// Home is saved only on the first move, so a second call cannot overwrite it with the
		// close-up position.
		if (!m_isClose)
		{
			m_homePos = transform.localPosition;
			m_isClose = true;
		}
		transform.localPosition = m_makeupPos;
	}

	public void resetCam()
	{
		if (m_isClose)
		{
			transform.localPosition = m_homePos;
			m_isClose = false;
		}
	}
}
