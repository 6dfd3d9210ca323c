using System.Collections.Generic;
using UnityEngine;

/// <summary>The scene's characters; "play_director" messages play their clip on girl01.</summary>
public class director : MonoBehaviour, IMessage
{
	public static director _instance = null;
	public List<GameObject> m_units = new List<GameObject>();

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void Start()
	{
		cmessage_center._instance.add_handle(this);
		// girl01 wears the makeup items kept from the last run
		for (int type = 15; type <= 18; type++)
		{
			if (game_player._instance.has_value("sz_" + type))
			{
				sys._instance.use_item(game_data._instance.get_t_item(game_player._instance.get_value_int("sz_" + type)), false, true);
			}
		}
	}

	void OnDestroy()
	{
		if (cmessage_center._instance != null) cmessage_center._instance.remove_handle(this);
		if (_instance == this) _instance = null;
	}

	public GameObject get_unit(string name)
	{
		for (int i = 0; i < m_units.Count; i++)
		{
			if (m_units[i] != null && m_units[i].name == name)
			{
				return m_units[i];
			}
		}
		return null;
	}

	public void girl01PlayStandby()
	{
		play("girl01_standby");
	}

	void play(string clip)
	{
		GameObject girl = get_unit("girl01");
		if (girl == null)
		{
			return;
		}
		girl.GetComponent<Animation>().Play(clip);
	}

	public void message(s_message message)
	{
		if (message.m_type == "play_director" && message.m_string.Count > 1)
		{
			// m_string[0] names the scene the clip belongs to; only the clip itself is played.
			Debug.Log("director " + message.m_string[0] + ": " + message.m_string[1]);
			play(message.m_string[1]);
		}
	}

	public void net_message(s_net_message message)
	{
		// the director takes no network messages
	}
}
