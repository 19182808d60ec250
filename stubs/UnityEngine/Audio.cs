// Stand-in for the Unity engine's audio: clips with a name and a length, and sources that play a clip over
// game time (isPlaying until the clip has played out at its pitch, unless looping). Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public sealed class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string a_name, int a_lengthSamples, int a_channels, int a_frequency, bool a_3D, bool a_stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = a_name;
			clip.length = (float)a_lengthSamples / a_frequency;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		internal static List<AudioSource> s_playing = new List<AudioSource>();
		float m_time;

		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public int priority = 128;
		public bool ignoreListenerPause;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		public bool isPlaying { get { return s_playing.Contains(this) && clip != null; } }

		public void Play()
		{
			m_time = 0f;
			if (!s_playing.Contains(this))
			{
				s_playing.Add(this);
			}
		}

		public void Stop()
		{
			s_playing.Remove(this);
		}

		internal static void Advance(float a_deltaTime)
		{
			foreach (AudioSource source in s_playing.ToArray())
			{
				source.m_time += a_deltaTime * Mathf.Abs(source.pitch);
				if (source.m_destroyed || source.clip == null || (!source.loop && source.m_time >= source.clip.length))
				{
					s_playing.Remove(source);
				}
			}
		}
	}
}
