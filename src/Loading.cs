/*
 * Singleton that shows and hides m_gui; the first instance to wake becomes _instance until it is
 * destroyed.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public static Loading _instance = null;
	public GameObject m_gui;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void showGui()
	{
		m_gui.SetActive(true);
	}

	public void hideGui()
	{
		m_gui.SetActive(false);
	}
}
