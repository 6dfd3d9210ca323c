using System.IO;
using UnityEngine;

/// <summary>The film's voice: microphone device "record", played back at the set pitch, kept in the Sound file.</summary>
public class FilmSoundPart : MonoBehaviour
{
	public static FilmSoundPart _instance = null;
	public AudioSource m_play_audio;
	public int m_frequency = 16000;
	[HideInInspector]
	public AudioClip m_src_clip;
	[HideInInspector]
	public AudioClip m_dst_clip;
	[HideInInspector]
	public float m_record_time;

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void startRecord()
	{
		// Up to 300 s; FilmManager.endRecord ends the device.
		m_src_clip = Microphone.Start("record", false, 300, m_frequency);
		m_record_time = 0;
		FilmManager._instance.m_is_record = true;
	}

	public bool recording()
	{
		if (Microphone.IsRecording("record"))
		{
			m_record_time = (float)Microphone.GetPosition("record") / m_src_clip.frequency;
			return true;
		}
		return false;
	}

	public void setAudioMixer(float pitch)
	{
		m_play_audio.pitch = pitch;
	}

	/// <summary>A voice setting slider (its parent yd, ys or zx): the inverse of FilmManager.initSetting's mapping.</summary>
	public void changeSetting(float value, GameObject slider)
	{
		FilmManager fm = FilmManager._instance;
		float pitch = fm.m_pitch;
		float speed = fm.m_speed;
		float mouth = fm.m_face.m_max_speak;
		string name = slider.transform.parent.name;
		// a slider that shows the current setting (as initSetting puts it) changes nothing
		if (name == "yd" && value != (pitch - 0.5f) * 0.666f) pitch = value / 0.666f + 0.5f;
		else if (name == "ys" && value != speed * 0.5f) speed = value * 2;
		else if (name == "zx" && value != mouth * 0.02f) mouth = value * 50;
		else return;
		fm.seting(pitch, speed, mouth);
	}

	/// <summary>Samples per channel of the recorded length.</summary>
	int recordedSamples()
	{
		if (m_src_clip == null)
		{
			return 0;
		}
		return Mathf.Min((int)(m_record_time * m_src_clip.frequency), m_src_clip.samples);
	}

	float[] recordedData()
	{
		float[] data = new float[recordedSamples() * m_src_clip.channels];
		m_src_clip.GetData(data, 0);
		return data;
	}

	public void play_record()
	{
		m_play_audio.Stop();
		if (m_dst_clip != null)
		{
			Destroy(m_dst_clip);
			m_dst_clip = null;
		}
		int count = recordedSamples();
		if (count > 0)
		{
			m_dst_clip = AudioClip.Create("play", count, m_src_clip.channels, m_src_clip.frequency, false);
			m_dst_clip.SetData(recordedData(), 0);
		}
		m_play_audio.clip = m_dst_clip;
		m_play_audio.pitch = FilmManager._instance.m_pitch;
		if (m_dst_clip != null)
		{
			m_play_audio.time = 0;
			m_play_audio.Play();
		}
	}

	public void stopSoundPlay()
	{
		m_play_audio.Stop();
	}

	/// <summary>int32 frequency, channels, samples per channel, then the float samples; nothing recorded, no file.</summary>
	public void writeData(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		int count = recordedSamples();
		if (count == 0)
		{
			return;
		}
		float[] data = recordedData();
		FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write(m_src_clip.frequency);
		bw.Write(m_src_clip.channels);
		bw.Write(count);
		for (int i = 0; i < data.Length; i++)
		{
			bw.Write(data[i]);
		}
		bw.Flush();
		fs.Close();
	}

	/// <summary>A missing, empty or short file returns false and leaves m_src_clip as it was.</summary>
	public bool loadSound(string path)
	{
		if (!File.Exists(path))
		{
			return false;
		}
		FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader br = new BinaryReader(fs);
		bool result = false;
		if (fs.Length >= 12)
		{
			int frequency = br.ReadInt32();
			int channels = br.ReadInt32();
			int count = br.ReadInt32();
			if (frequency > 0 && channels > 0 && count > 0 && (long)count * channels * 4 <= fs.Length - 12)
			{
				float[] data = new float[count * channels];
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = br.ReadSingle();
				}
				m_src_clip = AudioClip.Create("record", count, channels, frequency, false);
				m_src_clip.SetData(data, 0);
				result = true;
			}
		}
		fs.Close();
		return result;
	}
}
