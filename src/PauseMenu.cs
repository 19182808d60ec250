using UnityEngine;

/// <summary>
/// Singleton pause menu; while shown, PathSystem, Player updates and fuel use stop.
/// </summary>
public class PauseMenu : MonoBehaviour 
{
	public UIButton m_mainMenuBtn			= null;
	public UIButton m_restartBtn			= null;
	public UIButton m_resumeBtn				= null;
	
	public Camera m_camera					= null;
	
	private bool m_paused					= false;
	
	public bool IsPaused()
	{
		return m_paused;
	}
	
	// For singleton access from external classes
	public static PauseMenu Instance { get; set; }

	void Awake () 
	{
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		
		// Starts hidden; Show reactivates it.
		gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		if (Instance != this) return; 
		
		if(m_mainMenuBtn)
		{
			UIEventListener.Get(m_mainMenuBtn.gameObject).onClick += OnClick;
		}
		
		if(m_restartBtn)
		{
			UIEventListener.Get(m_restartBtn.gameObject).onClick += OnClick;
		}
		
		if(m_resumeBtn)
		{
			// Resume reacts on press, not click, so the menu hides as soon as the button goes
			// down.
			UIEventListener.Get(m_resumeBtn.gameObject).onPress += OnPress;
		}
	}
	
	// Subtract the handler
	// If m_menuBtn exists, we subtrcat it
	void OnDestroy()
	{
		// Only the live instance detaches handlers, since a duplicate never attached them.
		if (Instance != this) return; 
		
		if(m_mainMenuBtn)
		{
			UIEventListener.Get(m_mainMenuBtn.gameObject).onClick -= OnClick;
		}
		
		if(m_restartBtn)
		{
			UIEventListener.Get(m_restartBtn.gameObject).onClick -= OnClick;
		}
		
		if(m_resumeBtn)
		{
			UIEventListener.Get(m_resumeBtn.gameObject).onPress -= OnPress;
		}
	}
	
	// Show the menu to the player when it's enabled
	public void Show () 
	{
		if (Instance != this) return; 
		
		m_paused					= true;
		gameObject.SetActive(true);
		
		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_pausedSound, Vector3.zero);
		}
		
		if(m_resumeBtn && m_camera)
		{
			// Resume Button position is horiszontal, we offset it based on the screen size
			// Local position is a slight bit more zoomed in, so we scale the offset
			float screenHalf				= 0.5f * Screen.width;
			float localPositionZoomScale	= 0.75f;
			
			float offsetMouseX				= (Input.mousePosition.x - screenHalf) * localPositionZoomScale;
			Vector3 finalLocalPositionX 	= new Vector3(offsetMouseX, m_resumeBtn.gameObject.transform.localPosition.y, m_resumeBtn.gameObject.transform.localPosition.z);
			
			m_resumeBtn.gameObject.transform.localPosition = finalLocalPositionX;	
		}
	}
	
	// Hide DA MENU
	private void Hide () 
	{
		if (Instance != this) return; 
		
		m_paused					= false;
		gameObject.SetActive(false);
	}
	
	// Button clicking
	private void OnClick(GameObject a_obj)
	{
		if (Instance != this) return; 
		
		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_normalButtonSound, Vector3.zero, 0.85f, 1.15f);
		}
		
		// Handles only the two click-bound buttons; resume goes through OnPress.
		if (a_obj == m_mainMenuBtn.gameObject)
		{
			if(ConstantObj.Instance)
			{
				ConstantObj.Instance.LoadScene("Menu");
			}
		}
		else if (a_obj == m_restartBtn.gameObject)
		{
			if(ConstantObj.Instance)
			{
				// Restart reloads the scene that is currently loaded.
				ConstantObj.Instance.LoadScene(Application.loadedLevelName);
			}
		}
	}
	
	private void OnPress(GameObject a_obj, bool pressed)
	{
		if (Instance != this) return; 
		
		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_normalButtonSound, Vector3.zero, 0.85f, 1.15f);
		}
		
		// The sound plays on both press and release; only the press hides the menu.
		if(a_obj == m_resumeBtn.gameObject && pressed)
		{
			Hide();
		}
	}
}
