/*
 * Singleton whose one value, Device_Width, is read from sys._instance on each access, so sys must
 * already exist.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager _instance = null;

	/// <summary>UI width in NGUI units: sys.m_phoneViewWid.</summary>
	public float Device_Width
	{
		get { return sys._instance.m_phoneViewWid; }
	}

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}
}
