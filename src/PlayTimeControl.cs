/*
 * Holds a popup reference; its click handler does nothing.
 */
using UnityEngine;

public class PlayTimeControl : MonoBehaviour
{
	public GameObject m_pop;

	void click(GameObject obj)
	{
	}
}
