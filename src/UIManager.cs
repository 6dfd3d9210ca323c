using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager _instance = null;

	/// <summary>UI width in NGUI units, as sys.m_phoneViewWid: the UI is 1280 high.</summary>
	public float Device_Width
	{
		get { return Screen.width * 1280f / Screen.height; }
	}

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}
}
