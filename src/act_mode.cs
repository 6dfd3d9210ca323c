using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>A film track: time-stamped values of its target; while its mode is selected and the left button is held, playing records the target that the pointer turns.</summary>
public abstract class act_mode : MonoBehaviour, IMessage
{
	public struct s_key
	{
		public float time;
		public Vector3 value;
	}

	public Transform m_target;
	public List<s_key> m_keys = new List<s_key>();
	[HideInInspector]
	public bool m_isPlay;
	[HideInInspector]
	public bool m_isRecord;

	// Keys before m_index are at or before the play time.
	int m_index;
	Vector3 m_base;
	bool m_hasBase;

	/// <summary>The play mode whose start message makes this track record.</summary>
	protected abstract string modeName { get; }

	protected virtual Vector3 getValue()
	{
		return m_target.localEulerAngles;
	}

	protected virtual void setValue(Vector3 value)
	{
		m_target.localEulerAngles = value;
	}

	/// <summary>Sets the target from the pointer's offset from the screen's centre, -1..1 each way.</summary>
	protected abstract void drag(float horizontal, float vertical);

	/// <summary>The angle for an offset -1..1 within an axis's limits of a bone row of Resources/pose_bones.txt.</summary>
	protected static float limit(string bone, int axis, float offset)
	{
		// PoseManager keeps the row's max as x and its min as y
		Vector3 range = PoseManager._instance.m_poses.Find(p => p.m_name == bone).m_range[axis];
		return range.y + (range.x - range.y) * (offset + 1) / 2;
	}

	void Start()
	{
		baseValue();
		cmessage_center._instance.add_handle(this);
	}

	void OnDestroy()
	{
		if (cmessage_center._instance != null) cmessage_center._instance.remove_handle(this);
	}

	/// <summary>The target's value before any key, read the first time it is needed.</summary>
	Vector3 baseValue()
	{
		if (!m_hasBase)
		{
			m_base = getValue();
			m_hasBase = true;
		}
		return m_base;
	}

	void seek(float time)
	{
		m_index = 0;
		while (m_index < m_keys.Count && m_keys[m_index].time <= time)
		{
			m_index++;
		}
		setValue(m_index > 0 ? m_keys[m_index - 1].value : baseValue());
	}

	public void actReset(bool isPlay)
	{
		seek(0);
		m_isPlay = isPlay;
	}

	public void actStop()
	{
		m_isPlay = false;
		m_index = 0;
		setValue(baseValue());
	}

	public void actPause()
	{
		m_isPlay = false;
	}

	public void actContinue()
	{
		m_isPlay = true;
	}

	public void changePlayTime()
	{
		seek(FilmManager._instance.m_playTime);
	}

	public void initActData()
	{
		m_keys.Clear();
		actStop();
	}

	void Update()
	{
		if (!m_isPlay)
		{
			return;
		}
		float time = FilmManager._instance.m_playTime;
		if (m_isRecord && Input.GetMouseButton(0))
		{
			drag(Input.mousePosition.x / Screen.width * 2 - 1, Input.mousePosition.y / Screen.height * 2 - 1);
			record(time);
			return;
		}
		int last = -1;
		while (m_index < m_keys.Count && m_keys[m_index].time <= time)
		{
			last = m_index++;
		}
		if (last >= 0)
		{
			setValue(m_keys[last].value);
		}
	}

	void record(float time)
	{
		while (m_index < m_keys.Count && m_keys[m_index].time <= time)
		{
			m_keys.RemoveAt(m_index);
		}
		Vector3 value = getValue();
		Vector3 last = m_index > 0 ? m_keys[m_index - 1].value : baseValue();
		if ((value - last).sqrMagnitude > 0.0001f)
		{
			s_key key = new s_key();
			key.time = time;
			key.value = value;
			m_keys.Insert(m_index++, key);
		}
	}

	/// <summary>Layout: int32 count, then per key the time and x, y, z as doubles; no keys, no file.</summary>
	public void writeData(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		if (m_keys.Count == 0)
		{
			return;
		}
		FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write(m_keys.Count);
		foreach (s_key key in m_keys)
		{
			bw.Write((double)key.time);
			bw.Write((double)key.value.x);
			bw.Write((double)key.value.y);
			bw.Write((double)key.value.z);
		}
		bw.Flush();
		fs.Close();
	}

	/// <summary>Replaces the keys; a missing, empty or short file leaves none and returns false.</summary>
	public bool loadData(string path)
	{
		m_keys.Clear();
		m_index = 0;
		if (!File.Exists(path))
		{
			return false;
		}
		FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader br = new BinaryReader(fs);
		bool result = false;
		if (fs.Length >= 4)
		{
			int count = br.ReadInt32();
			if (count > 0 && (long)count * 32 <= fs.Length - 4)
			{
				for (int i = 0; i < count; i++)
				{
					s_key key = new s_key();
					key.time = (float)br.ReadDouble();
					key.value = new Vector3((float)br.ReadDouble(), (float)br.ReadDouble(), (float)br.ReadDouble());
					m_keys.Add(key);
				}
				result = true;
			}
		}
		fs.Close();
		return result;
	}

	public void message(s_message message)
	{
		if (message.m_type.EndsWith("_mode_start"))
		{
			m_isRecord = message.m_type == modeName + "_start";
		}
	}

	public void net_message(s_net_message message)
	{
		// tracks take no network messages
	}
}
