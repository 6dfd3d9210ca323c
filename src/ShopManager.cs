using System.Collections.Generic;
using UnityEngine;

/// <summary>Opens the shop and makeup-items screens over a page, and remembers which item cell is in use.</summary>
public class ShopManager : MonoBehaviour
{
	public static ShopManager _instance = null;
	public GameObject m_shop_gui;
	public GameObject m_makeup_gui;
	/// <summary>The makeup screen's list and its item cell.</summary>
	public GameObject m_makeup_root;
	public GameObject m_makeup_res;
	GameObject m_callTarget;
	GameObject m_open;
	int m_startType;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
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

	/// <summary>One cell per makeup item (lip gloss, eyebrows, eye shadow, lenses), in rows as photo_gui places its cells.</summary>
	public void openMakeupGUI(GameObject target)
	{
		open(m_makeup_gui, target);
		sys._instance.remove_child(m_makeup_root);
		int width = (int)(sys._instance.m_phoneViewWid - 110);
		int HmaxCount = width / 143;
		float offsetX = 143 + (width - HmaxCount * 143) / HmaxCount;
		int count = 0;
		for (int type = 15; type <= 18; type++)
		{
			List<int> items = game_data._instance.get_itemList(type);
			for (int i = 0; i < items.Count; i++)
			{
				GameObject res = Instantiate(m_makeup_res);
				res.transform.name = items[i].ToString();
				res.transform.parent = m_makeup_root.transform;
				res.transform.localPosition = new Vector3(offsetX * (count % HmaxCount), count / HmaxCount * -214, 0);
				res.transform.localScale = Vector3.one;
				res.SetActive(true);
				res.GetComponent<pack_res>().init(items[i], i);
				count++;
			}
		}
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
				sys._instance.remove_child(m_makeup_root);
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
