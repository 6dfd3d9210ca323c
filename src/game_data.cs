/*
 * Loads four Resources tables in Awake into lookups that the game reads through _instance: items
 * by id with their file order, texts by key, edit-role names by id, and settings that fill the
 * public fields. load_table turns each file into rows that map column name to cell text. A missing
 * table leaves Resources.Load with null and throws at ta.text. A missing column or settings key,
 * or a cell that int.Parse rejects, also throws inside Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tables from Resources: tab-separated text files whose first line names the columns.
/// </summary>
public class game_data : MonoBehaviour
{
	public static game_data _instance = null;
	public e_distribution_channel m_distribution_channel;
	public string m_AttentionURL;
	public int m_review;
	public string m_videoImageURL;

	Dictionary<int, s_t_item> m_items = new Dictionary<int, s_t_item>();
	List<int> m_itemOrder = new List<int>();
	Dictionary<string, string> m_language = new Dictionary<string, string>();
	Dictionary<int, string> m_editRoles = new Dictionary<int, string>();

	void Awake()
	{
		if (_instance == null) _instance = this;

		foreach (Dictionary<string, string> row in load_table("t_item"))
		{
			s_t_item item = new s_t_item();
			item.id = int.Parse(row["id"]);
			item.name = row["name"];
			item.icon = row["icon"];
			item.res = row["res"];
			item.type = int.Parse(row["type"]);
			item.index = int.Parse(row["index"]);
			item.type_ex = int.Parse(row["type_ex"]);
			item.isSexy = int.Parse(row["isSexy"]);
			item.value_0 = row["value_0"];
			// A repeated id replaces the earlier item but is added to m_itemOrder again, so
			// get_itemList returns it twice.
			m_items[item.id] = item;
			m_itemOrder.Add(item.id);
		}
		foreach (Dictionary<string, string> row in load_table("t_language"))
		{
			m_language[row["key"]] = row["text"];
		}
		foreach (Dictionary<string, string> row in load_table("t_edit_roles"))
		{
			m_editRoles[int.Parse(row["id"])] = row["name"];
		}
		Dictionary<string, string> settings = new Dictionary<string, string>();
		foreach (Dictionary<string, string> row in load_table("settings"))
		{
			settings[row["key"]] = row["value"];
		}
		// Enum.Parse takes the member name or its number, so channel_default and 0 give the same
		// value.
		m_distribution_channel = (e_distribution_channel)Enum.Parse(typeof(e_distribution_channel), settings["distribution_channel"]);
		m_AttentionURL = settings["AttentionURL"];
		m_review = int.Parse(settings["review"]);
		m_videoImageURL = settings["videoImageURL"];
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	List<Dictionary<string, string>> load_table(string name)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		TextAsset ta = Resources.Load(name) as TextAsset;
		// Splitting on \n and trimming \r from each line reads LF and CRLF files alike.
		string[] lines = ta.text.Split('\n');
		string[] cols = lines[0].TrimEnd('\r').Split('\t');
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0)
			{
				continue;
			}
			string[] fields = line.Split('\t');
			Dictionary<string, string> row = new Dictionary<string, string>();
			for (int j = 0; j < cols.Length; j++)
			{
				row[cols[j]] = j < fields.Length ? fields[j] : string.Empty;
			}
			rows.Add(row);
		}
		return rows;
	}

	/// <summary>The text of key; an unknown key comes back as itself.</summary>
	public string get_t_language(string key)
	{
		string text;
		return m_language.TryGetValue(key, out text) ? text : key;
	}

	public s_t_item get_t_item(int id)
	{
		s_t_item item;
		// An unknown id gives null.
		return m_items.TryGetValue(id, out item) ? item : null;
	}

	/// <summary>Ids of the items of that type, in file order.</summary>
	public List<int> get_itemList(int type)
	{
		List<int> ids = new List<int>();
		foreach (int id in m_itemOrder)
		{
			// Every item is scanned in file order, and only exact type matches are kept.
			if (m_items[id].type == type) ids.Add(id);
		}
		return ids;
	}

	public string getEditRolesNameByID(int id)
	{
		string name;
		// An unknown id falls back to its number as text, so 12 gives "12".
		return m_editRoles.TryGetValue(id, out name) ? name : id.ToString();
	}
}
