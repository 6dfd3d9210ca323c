/*
 * Keeps the player's int values in PlayerPrefs behind one scene instance reached through
 * _instance; gold, diamonds and item counts are fixed keys read through get_value_int.
 */
using UnityEngine;

/// <summary>The player's named int values (gold, diamonds, item counts, used items) kept in PlayerPrefs.</summary>
public class game_player : MonoBehaviour
{
	public static game_player _instance = null;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void set_value_int(string key, int value, bool save)
	{
		PlayerPrefs.SetInt(key, value);
		if (save)
		{
			PlayerPrefs.Save();
		}
	}

	public bool has_value(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public int get_value_int(string key)
	{
		// A key never set reads as 0, so a new player starts with no gold or items.
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : 0;
	}

	public int get_gold()
	{
		return get_value_int("gold");
	}

	public int get_dia()
	{
		return get_value_int("dia");
	}

	public int get_item_num(string id)
	{
		return get_value_int(id);
	}
}
