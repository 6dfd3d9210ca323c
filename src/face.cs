using UnityEngine;

/// <summary>Mouth from the loudness of the film's playing audio; eyes wander while m_eye_random_bool.</summary>
public class face : MonoBehaviour
{
	public float m_max_speak = 30;
	public bool m_eye_random_bool = true;
	public SkinnedMeshRenderer m_face;
	public int m_mouthShape = 31;
	public Transform m_eyeL;
	public Transform m_eyeR;

	float[] m_samples = new float[256];
	float m_eyeTime;

	void Update()
	{
		float loudness = 0;
		if (FilmSoundPart._instance != null && FilmSoundPart._instance.m_play_audio.isPlaying)
		{
			FilmSoundPart._instance.m_play_audio.GetOutputData(m_samples, 0);
			float sum = 0;
			for (int i = 0; i < m_samples.Length; i++)
			{
				sum += m_samples[i] * m_samples[i];
			}
			loudness = Mathf.Sqrt(sum / m_samples.Length);
		}
		m_face.SetBlendShapeWeight(m_mouthShape, Mathf.Clamp(loudness * m_max_speak, 0, 100));

		if (m_eye_random_bool)
		{
			m_eyeTime -= Time.deltaTime;
			if (m_eyeTime <= 0)
			{
				m_eyeTime = Random.Range(1f, 2f);
				look(new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0));
			}
		}
		else if (m_eyeTime > 0)
		{
			// Straight ahead once when the wandering stops; the eye track may turn them afterwards.
			m_eyeTime = 0;
			look(Vector3.zero);
		}
	}

	void look(Vector3 angles)
	{
		m_eyeL.localEulerAngles = angles;
		m_eyeR.localEulerAngles = angles;
	}
}
