using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>girl01's posable bones (Resources/pose_bones.txt): offsets m_add on the rest angles, as JSON.</summary>
public class PoseManager : MonoBehaviour
{
	public static PoseManager _instance = null;
	public Transform m_girl;
	public List<pose_value> m_poses = new List<pose_value>();

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	void Start()
	{
		TextAsset ta = Resources.Load("pose_bones") as TextAsset;
		string[] lines = ta.text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0)
			{
				continue;
			}
			string[] fields = line.Split('\t');
			pose_value pose = new pose_value();
			pose.m_name = fields[0];
			pose.m_obj = m_girl.Find(fields[1]);
			pose.m_base = pose.m_obj.localEulerAngles;
			pose.m_range_name = fields[2];
			foreach (string range in fields[3].Split(';'))
			{
				string[] mm = range.Split(':');
				float min = float.Parse(mm[0], CultureInfo.InvariantCulture);
				float max = float.Parse(mm[1], CultureInfo.InvariantCulture);
				// pose_value takes y as the low end (offset = slider * span + y), so y = min, x = max.
				pose.m_range.Add(new Vector3(max, min, 0));
			}
			m_poses.Add(pose);
		}
		resetPose();
	}

	void apply(pose_value pose)
	{
		pose.m_obj.localEulerAngles = pose.m_base + pose.m_add;
	}

	public void resetPose()
	{
		foreach (pose_value pose in m_poses)
		{
			pose.reset();
			apply(pose);
		}
		showSliders();
	}

	/// <summary>A pose page slider (its parent names the bone, its own name the axis): offset = value * span + y, as pose_value.reset maps it.</summary>
	public void setPoseValue(float value, GameObject slider)
	{
		pose_value pose = m_poses.Find(p => p.m_name == slider.transform.parent.name);
		int i = pose.m_range_name.IndexOf(slider.name);
		Vector3 range = pose.m_range[i];
		if (range.z == value)
		{
			// the slider only shows the axis's own value
			return;
		}
		range.z = value;
		pose.m_range[i] = range;
		pose.m_add[slider.name[0] - 'x'] = value * Mathf.Abs(range.y - range.x) + range.y;
		apply(pose);
	}

	/// <summary>Each slider of the pose page (gui/bone/axis) shows its axis's value.</summary>
	void showSliders()
	{
		foreach (pose_value pose in m_poses)
		{
			for (int i = 0; i < pose.m_range.Count; i++)
			{
				PosePage._instance.m_gui.transform.Find(pose.m_name + "/" + pose.m_range_name[i]).GetComponent<UISlider>().value = pose.m_range[i].z;
			}
		}
	}

	/// <summary>{ "bone name": [x, y, z], ... } of each bone's m_add.</summary>
	public string getPoseData()
	{
		JsonData root = new JsonData();
		root.SetJsonType(JsonType.Object);
		foreach (pose_value pose in m_poses)
		{
			JsonData add = new JsonData();
			add.Add((double)pose.m_add.x);
			add.Add((double)pose.m_add.y);
			add.Add((double)pose.m_add.z);
			root[pose.m_name] = add;
		}
		return root.ToJson();
	}

	/// <summary>Applies the bones named in the data; an empty or invalid string changes nothing.</summary>
	public void importPoseData(string data)
	{
		Dictionary<pose_value, Vector3> adds = new Dictionary<pose_value, Vector3>();
		try
		{
			JsonData root = JsonMapper.ToObject(data);
			foreach (pose_value pose in m_poses)
			{
				if (root.ContainsKey(pose.m_name))
				{
					JsonData add = root[pose.m_name];
					adds[pose] = new Vector3(number(add[0]), number(add[1]), number(add[2]));
				}
			}
		}
		catch (Exception)
		{
			return;
		}
		foreach (KeyValuePair<pose_value, Vector3> kvp in adds)
		{
			kvp.Key.m_add = kvp.Value;
			kvp.Key.refresh();
			apply(kvp.Key);
		}
		showSliders();
	}

	static float number(JsonData value)
	{
		if (value.IsDouble) return (float)(double)value;
		if (value.IsInt) return (int)value;
		if (value.IsLong) return (long)value;
		throw new FormatException("not a number");
	}
}
