/*
 * Plays all game audio through one scene-wide instance. Awake builds fixed-size pools of
 * AudioSources for zombie hits, car hits, explosions and other one-shot effects, plus single
 * dedicated sources for background music, the car engine and the low-fuel warning. Each pooled
 * Play method hands its clip to the next source in its pool in turn, so the oldest sound is cut
 * off once every source has been used. Music and effects flags are loaded from PlayerPrefs in
 * Awake and gate the play calls, and the setters write them back. GetLRU and GetNIL pick clips
 * from the Inspector lists by reordering those lists in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake by the first instance. The Play, Stop, Prepare and Set methods return early on
	/// any other instance.
	/// </summary>
	public static SoundManager Instance
	{
		get;
		private set;
	}

	public List<AudioClip> m_zombieHitSounds;
	public List<AudioClip> m_carHitSounds;
	public List<AudioClip> m_carExplodeSounds;
	public AudioClip m_resultsScreenSound;
	public AudioClip m_copCarEngineSound;
	public AudioClip m_normalCarEngineSound;
	public AudioClip m_lowFuelSound;
	public AudioClip m_normalButtonSound;
	public AudioClip m_pausedSound;
	public AudioClip m_missionZombieHitSound;
	public List<AudioClip> m_missionCarHitSound;
	public AudioClip m_missionCompleteSound;
	public AudioClip m_inGameMusic;
	public AudioClip m_inGameNoDamgeMusic;
	public AudioClip m_mainMenuMusic;
	public AudioClip m_resultsScreenMusic;
	
	/// <summary>
	/// Each pool is an array of AudioSources reused in turn. Its index field names the next source
	/// to play and wraps modulo the pool size. For example, with 5 zombie sources the sixth hit
	/// reuses source 0 and restarts it.
	/// </summary>
	private AudioSource[] m_zombieHitSoundsPool;
	private int m_zombieHitSoundIndex;
	private int m_zombieHitSoundsPoolSize = 5;
	private AudioSource[] m_carHitSoundsPool;
	private int m_carHitSoundIndex;
	private int m_carHitSoundsPoolSize = 10;
	private AudioSource[] m_carExplodeSoundsPool;
	private int m_carExplodeSoundIndex;
	private int m_carExplodeSoundsPoolSize = 5;
	private AudioSource[] m_globalSoundsPool;
	private int m_globalSoundIndex;
	private int m_globalSoundsPoolSize = 10;
	
	private AudioSource m_backgroundMusicSource;
	private AudioSource m_carEngineSource;
	private AudioSource m_lowFuelSource;
	
	private bool m_musicEnabled = true;
	private bool m_effectsEnabled = true;
	
	/// <summary>
	/// These read the list through Instance rather than this, so on a duplicate they still draw
	/// from the live manager's clips. GetLRU reorders that list on each read.
	/// </summary>
	public AudioClip ZombieHit{ get{ return GetLRU(Instance.m_zombieHitSounds); } }
	public AudioClip CarHit{ get{ return GetLRU(Instance.m_carHitSounds); } }
	public AudioClip CarExplode{ get{ return GetLRU(Instance.m_carExplodeSounds); } }
	public AudioClip MissionCarHit{ get{ return GetLRU(Instance.m_missionCarHitSound); } }
	
	void Awake () 
	{
		// A second manager destroys its whole GameObject and returns before touching Instance, so
		// the first manager's pools stay the ones in use.
		if(Instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		Instance = this;
		
		// A missing key defaults to 1, so music and effects start enabled on first launch. Any
		// stored value other than 1 disables them.
		m_musicEnabled = false;
		if(PlayerPrefs.GetInt("Music", 1) == 1)
		{
			m_musicEnabled = true;
		}

		m_effectsEnabled = false;
		if(PlayerPrefs.GetInt("Effects", 1) == 1)
		{
			m_effectsEnabled = true;
		}
		
		m_zombieHitSoundsPool = new AudioSource[m_zombieHitSoundsPoolSize];
		for(int i = 0; i < m_zombieHitSoundsPoolSize; ++i)
		{
			GameObject go = new GameObject("ZombieHitSound");
			go.AddComponent<AudioSource>();
			m_zombieHitSoundsPool[i] = go.GetComponent<AudioSource>();
			// Unity priority runs from 0 (highest) to 256, so these 156 sources yield to the
			// global pool's 128 when voices run short.
			m_zombieHitSoundsPool[i].priority = 156;
			// PrepareAudioSource does nothing unless Instance is this, which is why every call
			// comes after the assignment above. Called earlier, sources would keep playOnAwake and
			// the default rolloff.
			PrepareAudioSource (ref m_zombieHitSoundsPool[i]);
		}
		
		m_carHitSoundsPool = new AudioSource[m_carHitSoundsPoolSize];
		for(int i = 0; i < m_carHitSoundsPoolSize; ++i)
		{
			GameObject go = new GameObject("CarHitSound");
			go.AddComponent<AudioSource>();
			m_carHitSoundsPool[i] = go.GetComponent<AudioSource>();
			m_carHitSoundsPool[i].priority = 156;
			m_carHitSoundsPool[i].volume = 0.7f;
			PrepareAudioSource (ref m_carHitSoundsPool[i]);
		}
		
		m_carExplodeSoundsPool = new AudioSource[m_carExplodeSoundsPoolSize];
		for(int i = 0; i < m_carExplodeSoundsPoolSize; ++i)
		{
			GameObject go = new GameObject("CarExplodeSound");
			go.AddComponent<AudioSource>();
			m_carExplodeSoundsPool[i] = go.GetComponent<AudioSource>();
			m_carExplodeSoundsPool[i].priority = 156;
			m_carExplodeSoundsPool[i].volume = 0.3f;
			PrepareAudioSource (ref m_carExplodeSoundsPool[i]);
		}
		
		m_globalSoundsPool = new AudioSource[m_globalSoundsPoolSize];
		for(int i = 0; i < m_globalSoundsPoolSize; ++i)
		{
			GameObject go = new GameObject("GlobalSounds");
			go.AddComponent<AudioSource>();
			m_globalSoundsPool[i] = go.GetComponent<AudioSource>();
			PrepareAudioSource (ref m_globalSoundsPool[i]);
			m_globalSoundsPool[i].priority = 128;
		}
		
		GameObject backgroundMusicGO = new GameObject("BackgroundMusic");
		backgroundMusicGO.AddComponent<AudioSource>();
		m_backgroundMusicSource = backgroundMusicGO.GetComponent<AudioSource>();
		// ignoreListenerPause keeps music playing while AudioListener.pause is set. The clip is
		// only assigned here; playback starts in PlayBackgroundMusic, since PrepareAudioSource
		// turns playOnAwake off.
		m_backgroundMusicSource.ignoreListenerPause = true;
		m_backgroundMusicSource.loop = true;
		m_backgroundMusicSource.clip = m_inGameMusic;
		m_backgroundMusicSource.priority = 156;
		PrepareAudioSource (ref m_backgroundMusicSource);
		
		GameObject carEngineGO = new GameObject("CarEngineSound");
		carEngineGO.AddComponent<AudioSource>();
		m_carEngineSource = carEngineGO.GetComponent<AudioSource>();
		m_carEngineSource.ignoreListenerPause = true;
		m_carEngineSource.loop = true;
		m_carEngineSource.clip = m_normalCarEngineSound;
		m_carEngineSource.priority = 156;
		PrepareAudioSource (ref m_carEngineSource);
		
		GameObject lowFuelGO = new GameObject("LowFuelSound");
		lowFuelGO.AddComponent<AudioSource>();
		m_lowFuelSource = lowFuelGO.GetComponent<AudioSource>();
		m_lowFuelSource.ignoreListenerPause = true;
		// Not looped, so PlayLowFuelSound can start it again only after each playthrough ends.
		m_lowFuelSource.loop = false;
		m_lowFuelSource.clip = m_lowFuelSound;
		m_lowFuelSource.priority = 156;
		m_lowFuelSource.volume = 0.5f;
		PrepareAudioSource (ref m_lowFuelSource);
	}
	
	void Start()
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	/// <summary>
	/// Random.Range on floats picks a pitch between both bounds inclusive; the defaults give
	/// exactly 1. A null clip leaves the index unchanged, so no pool slot is skipped.
	/// </summary>
	public void PlayClipAtPoint(AudioClip clip, Vector3 position, float a_minPitch = 1.0f, float a_maxPitch = 1.0f)
	{
		if(Instance != this)
		{
			return;
		}
		
		if(!m_effectsEnabled)
		{
			return;
		}
		
		if(clip != null)
		{
			m_globalSoundsPool[m_globalSoundIndex].pitch = Random.Range(a_minPitch, a_maxPitch);
			m_globalSoundsPool[m_globalSoundIndex].transform.position = position;
			m_globalSoundsPool[m_globalSoundIndex].clip = clip;
			m_globalSoundsPool[m_globalSoundIndex].Play();
			
			m_globalSoundIndex = (m_globalSoundIndex + 1) % m_globalSoundsPoolSize;
		}
	}

	public void PlayCarEngineClipAtPoint(AudioClip clip, Vector3 position, float a_minPitch = 1.0f, float a_maxPitch = 1.0f)
	{
		if(Instance != this)
		{
			return;
		}

		if(!m_effectsEnabled)
		{
			return;
		}

		// There is one shared source, so a new engine clip replaces and restarts whatever engine
		// sound is playing. The pitch is drawn again on each call.
		if(clip != null)
		{
			m_carEngineSource.pitch = Random.Range(a_minPitch, a_maxPitch);
			m_carEngineSource.transform.position = position;
			m_carEngineSource.clip = clip;
			m_carEngineSource.Play();
		}
	}
	
	public void PlayLowFuelSound()
	{
		if(Instance != this)
		{
			return;
		}

		if(!m_effectsEnabled)
		{
			return;
		}

		// Checking isPlaying lets callers invoke this every frame while fuel is low without
		// restarting the warning.
		if(m_lowFuelSource.clip != null && !m_lowFuelSource.isPlaying)
		{
			m_lowFuelSource.Play();
		}
	}
			
	public void PlayZombieHitClipAtPoint(AudioClip clip, Vector3 position, float a_minPitch = 1.0f, float a_maxPitch = 1.0f)
	{
		if(Instance != this)
		{
			return;
		}
		
		if(!m_effectsEnabled)
		{
			return;
		}
		
		if(clip != null)
		{
			m_zombieHitSoundsPool[m_zombieHitSoundIndex].pitch = Random.Range(a_minPitch, a_maxPitch);
			m_zombieHitSoundsPool[m_zombieHitSoundIndex].transform.position = position;
			m_zombieHitSoundsPool[m_zombieHitSoundIndex].clip = clip;
			m_zombieHitSoundsPool[m_zombieHitSoundIndex].Play();
			
			m_zombieHitSoundIndex = (m_zombieHitSoundIndex + 1) % m_zombieHitSoundsPoolSize;
		}
	}
	
	public void PlayCarHitClipAtPoint(AudioClip clip, Vector3 position, float a_minPitch = 1.0f, float a_maxPitch = 1.0f)
	{
		if(Instance != this)
		{
			return;
		}
		
		if(!m_effectsEnabled)
		{
			return;
		}
		
		if(clip != null)
		{
			m_carHitSoundsPool[m_carHitSoundIndex].pitch = Random.Range(a_minPitch, a_maxPitch);
			m_carHitSoundsPool[m_carHitSoundIndex].transform.position = position;
			m_carHitSoundsPool[m_carHitSoundIndex].clip = clip;
			m_carHitSoundsPool[m_carHitSoundIndex].Play();
			
			m_carHitSoundIndex = (m_carHitSoundIndex + 1) % m_carHitSoundsPoolSize;
		}
	}
	
	public void PlayCarExplodeClipAtPoint(AudioClip clip, Vector3 position, float a_minPitch = 1.0f, float a_maxPitch = 1.0f)
	{
		if(Instance != this)
		{
			return;
		}
		
		if(!m_effectsEnabled)
		{
			return;
		}
		
		if(clip != null)
		{
			m_carExplodeSoundsPool[m_carExplodeSoundIndex].pitch = Random.Range(a_minPitch, a_maxPitch);
			m_carExplodeSoundsPool[m_carExplodeSoundIndex].transform.position = position;
			m_carExplodeSoundsPool[m_carExplodeSoundIndex].clip = clip;
			m_carExplodeSoundsPool[m_carExplodeSoundIndex].Play();
			
			m_carExplodeSoundIndex = (m_carExplodeSoundIndex + 1) % m_carExplodeSoundsPoolSize;
		}
	}
	
	public void PlayBackgroundMusic(AudioClip clip, float a_volume = 1.0f)
	{
		if(Instance != this)
		{
			return;
		}
		
		if(!m_musicEnabled)
		{
			return;
		}
		
		if(clip == null)
		{
			return;
		}
		
		// Volume is applied even when the clip is already playing. Play is skipped while the
		// source is playing, so calling again with the current clip does not restart it.
		m_backgroundMusicSource.volume = a_volume;
		if(clip != m_backgroundMusicSource.clip)
		{
			m_backgroundMusicSource.clip = clip;
		}
		
		if(!m_backgroundMusicSource.isPlaying)
		{
			m_backgroundMusicSource.Play();
		}
	}
	
	public void StopBackgroundMusic()
	{
		if(Instance != this)
		{
			return;
		}
		
		if(m_backgroundMusicSource.isPlaying)
		{
			m_backgroundMusicSource.Stop();
		}
	}
	
	public void PrepareAudioSource(ref AudioSource source)
	{
		if(Instance != this)
		{
			return;
		}
		
		// With logarithmic rolloff the sound is at full volume within 6 units and fades with
		// distance. It stops fading at 75 units.
		source.rolloffMode = AudioRolloffMode.Logarithmic;
		source.minDistance = 6.0f;
		source.maxDistance = 75.0f;
		source.playOnAwake = false;
	}
	
	public void PauseMusic(bool a_pause)
	{
	}
	
	public void SetMusicEnabled(bool a_val)
	{
		if(Instance != this)
		{
			return;
		}
		
		// Only the flag and the saved preference change. Music already playing keeps going until
		// StopBackgroundMusic; the flag gates later PlayBackgroundMusic calls.
		m_musicEnabled = a_val;
		if(m_musicEnabled)
		{
			PlayerPrefs.SetInt("Music", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Music", 0);
		}
	}
	
	public bool GetMusicEnabled()
	{
		return m_musicEnabled;
	}

	public void SetEffectsEnabled(bool a_val)
	{
		if(Instance != this)
		{
			return;
		}
		
		// Only effects started after this call are blocked; sounds already playing finish.
		m_effectsEnabled = a_val;
		if(m_effectsEnabled)
		{
			PlayerPrefs.SetInt("Effects", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Effects", 0);
		}
	}
	
	public bool GetEffectsEnabled()
	{
		return m_effectsEnabled;
	}
	
	/// <summary>
	/// Picks randomly among the first half of the list (at least index 0) and moves the pick to the
	/// end, so recently used clips drift back and are skipped for a while. With 6 clips,
	/// Random.Range(0, 3) gives index 0 to 2. With 1 to 3 clips the bound is 1, so index 0 is
	/// always chosen, which still rotates the list. An empty list throws on the index.
	/// </summary>
	public AudioClip GetLRU(List<AudioClip> clips)
	{
		AudioClip clip = clips[Random.Range(0, Mathf.Max(1, (int)(clips.Count * 0.5f)))];
		clips.Remove(clip);
		clips.Add(clip);
		return clip;
	}

	/// <summary>
	/// Returns the head and moves it to the end, so clips cycle in list order. An empty list yields
	/// null.
	/// </summary>
	public AudioClip GetNIL(List<AudioClip> clips)
	{
		if(clips.Count > 0)
		{
			AudioClip clip = clips[0];
			clips.Remove(clip);
			clips.Add(clip);
			return clip;
		}
		
		return null;
	}
}
