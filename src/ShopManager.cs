using UnityEngine;

/// <summary>Opens the shop and makeup-items screens over a page, and remembers which item cell is in use.</summary>
public class ShopManager : MonoBehaviour
{
	public static ShopManager _instance = null;
	public GameObject m_shop_gui;
	public GameObject m_makeup_gui;
	GameObject m_callTarget;
	GameObject m_open;
	int m_startType;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}

	void open(GameObject gui, GameObject target)
	{
		if (target != null)
		{
			m_callTarget = target;
			m_callTarget.SetActive(false);
		}
		gui.SetActive(true);
		m_open = gui;
	}

	public void openShopGUI(GameObject target)
	{
		open(m_shop_gui, target);
	}

	public void openMakeupGUI(GameObject target)
	{
		open(m_makeup_gui, target);
	}

	public void Primaryclothing(GameObject target)
	{
		openShopGUI(target);
	}

	void click(GameObject obj)
	{
		if (obj.name == "close" && m_open != null)
		{
			m_open.SetActive(false);
			if (m_callTarget != null)
			{
				m_callTarget.SetActive(true);
				m_callTarget = null;
			}
			if (m_open == m_makeup_gui)
			{
				CamRootControl._instance.resetCam();
			}
			m_open = null;
		}
	}

	/// <summary>Kept in game_player as "used_" + type.</summary>
	public void setUsedItemIndex(int type, int index)
	{
		game_player._instance.set_value_int("used_" + type, index, true);
	}

	public void setStartType(int type)
	{
		m_startType = type;
	}
}
