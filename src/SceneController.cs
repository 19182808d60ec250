/*
 * Moves between scenes by way of an optional loading scene, on one object that persists across
 * scene loads. LoadLevel records the target scene and loads the loading scene. While the loading
 * scene is active, Update adds up frame time and then calls LoadNextScene to load the target. A
 * duplicate copy destroys itself in Awake.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {

	public static SceneController Instance {
		get;
		private set;
	}

	public string m_loadingSceneName = string.Empty;
	public float m_loadDelay = 1.0f;
	private float m_loadDelayTimer = 0.0f;
	private string m_previousScene = string.Empty;
	private string m_nextScene = string.Empty;

	void Awake () {
		if(Instance) {
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		if(Instance != this){
			return;
		}
	}
	
	public void LoadLevel (string a_levelName) {
		if(Instance != this){
			return;
		}

		m_nextScene = a_levelName;
		
		m_loadDelayTimer = 0.0f;
		// With no loading-scene name, nothing loads here; only the target is recorded.
		if(!string.IsNullOrEmpty(m_loadingSceneName)){
			// m_previousScene is written here and not read anywhere in this class.
			m_previousScene = Application.loadedLevelName;
			Application.LoadLevel(m_loadingSceneName);
		}
	}
	
	public void LoadNextScene () {
		m_loadDelayTimer = 0.0f;
		if(!string.IsNullOrEmpty(m_nextScene)){
			Application.LoadLevel(m_nextScene);
		}
	}

	void Update () {
		if(Instance != this){
			return;
		}

		// The timer runs only while the loading scene is active, and LoadLevel resets it to zero
		// before each transition.
		if(Application.loadedLevelName == m_loadingSceneName){
			m_loadDelayTimer += Time.deltaTime;
			// The comparison is strict, so with the default 1.0 the target loads on the first
			// frame after more than one second has passed.
			if(m_loadDelayTimer > m_loadDelay){
				LoadNextScene();
			}
		}
	}
}
