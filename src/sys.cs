/*
 * Scene-wide helpers reached through sys._instance: a prompt box that its close button hides, one
 * AudioSource for short sounds, tween coroutines, and the gzip plus Base64 text code. use_item is
 * the common path for putting on an item. It triggers a pose or face change by type, can store the
 * id under "sz_" plus the type through game_player, and always posts a use_item message to
 * cmessage_center. The tweens run on this component, so they end if its object is destroyed or
 * deactivated.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

public class sys : MonoBehaviour
{
	public static sys _instance = null;
	/// <summary>UI width in NGUI units: the UI is 1280 high, the width follows the screen's aspect.</summary>
	public float m_phoneViewWid;
	public GameObject m_prompt;
	public AudioSource m_audio;

	void Awake()
	{
		if (_instance == null) _instance = this;
		// A 1920x1080 screen gives 1920*1280/1080 ≈ 2275.6, and a 1080x1920 one gives 720. The
		// value is computed once, in Awake.
		m_phoneViewWid = Screen.width * 1280f / Screen.height;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	void click(GameObject obj)
	{
		if (obj.name == "close")
		{
			m_prompt.SetActive(false);
		}
	}

	public void prompt_dialog_box(string text)
	{
		m_prompt.transform.Find("text").GetComponent<UILabel>().text = text;
		m_prompt.SetActive(true);
		Debug.Log(text);
	}

	public void play_sound(string name)
	{
		m_audio.clip = Resources.Load(name) as AudioClip;
		if (m_audio.clip != null)
		{
			m_audio.Play();
		}
	}

	public void stop_sound()
	{
		m_audio.Stop();
	}

	public void remove_child(GameObject obj)
	{
		for (int i = obj.transform.childCount - 1; i >= 0; i--)
		{
			// Destroy takes effect only at the end of the frame, so the children and childCount
			// stay unchanged until then.
			Destroy(obj.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Puts the item on girl01. save: remember it as the used item of its type ("sz_" + type);
	/// quiet: no click sound.
	/// </summary>
	public void use_item(s_t_item item, bool save, bool quiet)
	{
		if (item == null)
		{
			return;
		}
		if (item.type == 11 || item.type == 19)
		{
			// value_0 needs at least two comma-separated parts: "a,b" sends a and b to
			// play_director, while a value without a comma throws on ss[1].
			string[] ss = item.value_0.Split(',');
			s_message pose = new s_message();
			pose.m_type = "play_director";
			pose.m_string.Add(ss[0]);
			pose.m_string.Add(ss[1]);
			cmessage_center._instance.add_message(pose);
		}
		else if (item.type >= 15 && item.type <= 18)
		{
			unit u = director._instance.get_unit("girl01").GetComponent<unit>();
			if (item.type == 15) u.setLipGloss(item.res);
			else if (item.type == 16) u.setEyeBrow(item.res);
			else if (item.type == 17) u.setEyeShadow(item.res);
			else u.setFaceTexture("_EyeTex", item.res);
		}
		if (save)
		{
			// Type 15 with id 7 stores sz_15 = 7 and writes PlayerPrefs to disk at once.
			game_player._instance.set_value_int("sz_" + item.type, item.id, true);
		}
		if (!quiet)
		{
			play_sound("sound/Others/mouse_1");
		}
		s_message message = new s_message();
		message.m_type = "use_item";
		message.m_string.Add(item.id.ToString());
		cmessage_center._instance.add_message(message);
	}

	public void add_pos_anim(GameObject obj, float time, Vector3 offset, float delay)
	{
		StartCoroutine(pos_anim(obj, time, offset, delay));
	}

	IEnumerator pos_anim(GameObject obj, float time, Vector3 offset, float delay)
	{
		Vector3 pos = obj.transform.localPosition;
		// The object jumps to pos + offset, waits delay, then slides back in a straight line. With
		// time 0.5 and offset (0,100,0) it is 50 above pos after 0.25 s, and the last step sets
		// pos exactly.
		obj.transform.localPosition = pos + offset;
		yield return new WaitForSeconds(delay);
		float t = 0;
		while (obj != null && t < time)
		{
			t += Time.deltaTime;
			obj.transform.localPosition = pos + offset * (1 - Math.Min(t / time, 1f));
			yield return null;
		}
		if (obj != null) obj.transform.localPosition = pos;
	}

	public void add_alpha_anim(GameObject obj, float time, float from, float to, float delay)
	{
		StartCoroutine(alpha_anim(obj.GetComponent<UISprite>(), time, from, to, delay));
	}

	IEnumerator alpha_anim(UISprite sprite, float time, float from, float to, float delay)
	{
		sprite.alpha = from;
		yield return new WaitForSeconds(delay);
		float t = 0;
		while (sprite != null && t < time)
		{
			t += Time.deltaTime;
			// Going from 0 to 1 over 0.4 s gives alpha 0.25 at t = 0.1. The alpha is already at
			// from during the delay, and obj must carry a UISprite.
			sprite.alpha = from + (to - from) * Math.Min(t / time, 1f);
			yield return null;
		}
		if (sprite != null) sprite.alpha = to;
	}

	/// <summary>Loads the picture at the settings' videoImageURL onto tex.</summary>
	public IEnumerator GetImageForWWW(UITexture tex)
	{
		WWW www = new WWW(game_data._instance.m_videoImageURL);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			tex.mainTexture = www.texture;
		}
		else
		{
			Debug.Log(www.error);
		}
	}

	/// <summary>Base64 of the gzip of the UTF-8 text: the makeup code players share.</summary>
	public static string Gzip_data(string text)
	{
		byte[] raw = Encoding.UTF8.GetBytes(text);
		MemoryStream ms = new MemoryStream();
		// The using block closes the gzip stream so its trailer is written before ToArray, which
		// still works on the closed MemoryStream.
		using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
		{
			gz.Write(raw, 0, raw.Length);
		}
		return Convert.ToBase64String(ms.ToArray());
	}

	/// <summary>The text of a Gzip_data code; string.Empty when it is not valid Base64 or gzip.</summary>
	public static string Dec_data(string data)
	{
		try
		{
			// Null input, bad Base64 and bad gzip data all throw here and end in the catch.
			MemoryStream src = new MemoryStream(Convert.FromBase64String(data));
			MemoryStream dst = new MemoryStream();
			using (GZipStream gz = new GZipStream(src, CompressionMode.Decompress))
			{
				gz.CopyTo(dst);
			}
			return Encoding.UTF8.GetString(dst.ToArray());
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}
}
