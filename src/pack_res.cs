/*
 * Fills an item cell from game_data's table. A tap on a type 11 item opens the pose insert dialog;
 * any other item goes through sys.use_item, and ShopManager records the cell. init must run before
 * click, which reads m_id.
 */
using UnityEngine;

/// <summary>An item cell of a list: icon and name; a tap uses the item.</summary>
public class pack_res : MonoBehaviour
{
	int m_id;
	int m_index;

	public void init(int id, int index)
	{
		m_id = id;
		m_index = index;
		s_t_item item = game_data._instance.get_t_item(id);
		transform.Find("icon").GetComponent<UITexture>().mainTexture = Resources.Load("ui/icon/" + item.icon) as Texture;
		transform.Find("name").GetComponent<UILabel>().text = item.name;
	}

	void click(GameObject obj)
	{
		s_t_item item = game_data._instance.get_t_item(m_id);
		if (item.type == 11)
		{
			FilmPoseEditDialog._instance.openPoseInsertDialog(m_id, FilmPosePart._instance.m_gui);
		}
		else
		{
			sys._instance.use_item(item, true, false);
			ShopManager._instance.setUsedItemIndex(item.type, m_index);
		}
	}
}
