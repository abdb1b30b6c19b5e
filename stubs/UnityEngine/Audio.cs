// Stands in for the engine's AudioClip and AudioSource: no sound is made, playback is logged and timed.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private int m_Samples;
		private int m_Frequency;

		private AudioClip()
		{
		}

		/// <summary>
		/// Seconds: samples per channel over the frequency.
		/// </summary>
		public float length
		{
			get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Frequency = frequency;
			return clip;
		}
	}

	/// <summary>
	/// Plays in unscaled time; it stops being isPlaying when the clip has run out. Play after Pause
	/// resumes; Play otherwise starts from the beginning.
	/// </summary>
	public class AudioSource : Behaviour
	{
		[SerializeField]
		private AudioClip m_Clip;
		[SerializeField]
		private bool m_Mute;
		private bool m_Playing;
		private bool m_Paused;
		private double m_Position;
		private double m_Since;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public bool mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		public bool isPlaying
		{
			get { return m_Playing && m_Clip != null && Position < m_Clip.length; }
		}

		private double Position
		{
			get { return m_Playing ? m_Position + Time.s_unscaledTime - m_Since : m_Position; }
		}

		private string ClipName
		{
			get { return m_Clip == null ? "nothing" : m_Clip.name; }
		}

		public void Play()
		{
			if (!m_Paused)
			{
				m_Position = 0;
			}
			m_Paused = false;
			m_Playing = true;
			m_Since = Time.s_unscaledTime;
			Engine.Write("Audio: " + name + " plays " + ClipName + (m_Mute ? " (muted)" : string.Empty));
		}

		public void Pause()
		{
			if (m_Playing)
			{
				m_Position = Position;
				m_Playing = false;
				m_Paused = true;
				Engine.Write("Audio: " + name + " pauses " + ClipName);
			}
		}

		public void Stop()
		{
			if (m_Playing || m_Paused)
			{
				Engine.Write("Audio: " + name + " stops " + ClipName);
			}
			m_Playing = false;
			m_Paused = false;
			m_Position = 0;
		}
	}
}
