/*
 * Runs analytics sessions for a persistent singleton. Start opens a FlurryAndroid session and logs
 * a start event, then a coroutine enables or disables Mixpanel two seconds later depending on
 * AdCompanyController and the build type. Lifecycle callbacks log pause, resume and quit events.
 * The public Flurry methods drop calls on duplicates or when Flurry is off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatsController : MonoBehaviour {
	
	public static StatsController Instance
	{
		get;
		set;
	}
	
	public bool m_flurryEnabled = true;
	public string m_flurryIDAndroid = string.Empty;
	public string m_flurryIDiOS = string.Empty;
	public bool m_flurryInitialiseAds = true;
	public bool m_flurryEnableTestAds = true;
	public bool m_flurryInitialiseWalletModule = true;
	
	public bool m_mixpanelEnabled = true;
	public string m_mixpanelTokenGP = string.Empty;
	public string m_mixpanelTokeniOS = string.Empty;

	public bool m_iOSSetSessionReportsOnCloseEnabled = true;
	public bool m_iOSSetSessionReportsOnPauseEnabled = true;

	void Awake()
	{
		if(Instance != null)
		{
			// Only this duplicate component is removed; its GameObject stays. DontDestroyOnLoad
			// below keeps the kept instance's whole GameObject across scene loads.
			Destroy(this);
			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(this);
	}
	
	void Start ()
	{
		if(Instance != this)
		{
			return;
		}

		if(m_flurryEnabled)
		{
			FlurryAndroid.onStartSession(m_flurryIDAndroid, m_flurryInitialiseAds, m_flurryInitialiseWalletModule, m_flurryEnableTestAds);
			FlurryAndroid.setUserID(SystemInfo.deviceUniqueIdentifier);
		}

		LogFlurryEvent("Session Started");
		StartCoroutine(StartMixPanel());
	}
	
	IEnumerator StartMixPanel()
	{
		yield return new WaitForSeconds(2);

		// Without an AdCompanyController the Inspector value stands. Debug builds always turn
		// Mixpanel off.
		if(AdCompanyController.Instance)
		{
			if(AdCompanyController.Instance.IsMixpanelGPActive())
			{
				m_mixpanelEnabled = true;
			}
			else
			{
				m_mixpanelEnabled = false;
			}
		}

		if(Debug.isDebugBuild)
		{
			m_mixpanelEnabled = false;
		}

		if(m_mixpanelEnabled)
		{
			Mixpanel.Token = m_mixpanelTokenGP;
			Mixpanel.DistinctID = SystemInfo.deviceUniqueIdentifier;

			// The key defaults to 1, so only the first enabled session on a device sends Initial
			// Session. Clearing the key makes later runs send Session Started.
			if(PlayerPrefs.GetInt("MixpanelSignup", 1) == 1)
			{
				Mixpanel.SendEvent("Initial Session");
				PlayerPrefs.SetInt("MixpanelSignup", 0);
			}
			else
			{
				Mixpanel.SendEvent("Session Started");
			}
		}
		yield return null;
	}
	
	void OnApplicationPause(bool a_paused)
	{
		if(Instance != this)
		{
			return;
		}

		if(a_paused)
		{
			LogFlurryEvent("Session Paused");
		}
		else
		{
			LogFlurryEvent("Session Resumed");
		}
	}
	
	void OnDestroy()
	{
		if(Instance != this)
		{
			return;
		}

		LogFlurryEvent("Session Quit");
	}
	
	public void LogFlurryEvent(string a_eventName, string a_key, string a_value, bool a_timed = false)
    {
		if(Instance != this)
		{
			return;
		}

		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		// Dictionary.Add throws on a null key.
		eventParams.Add(a_key, a_value);
		LogFlurryEvent(a_eventName, eventParams, a_timed);
	}
	
	public void LogFlurryEvent(string a_eventName, Dictionary<string, string> a_parameters = null, bool a_timed = false)
	{
		if(Instance != this)
		{
			return;
		}

		if(!m_flurryEnabled)
		{
			return;
		}

        // Null or empty parameters fall back to the plain event call. a_timed starts a timed event
        // that EndFlurryTimedEvent closes by name.
        if (a_parameters != null && a_parameters.Count > 0)
        {
			FlurryAndroid.logEvent(a_eventName, a_parameters, a_timed);
        }
        else
        {
            FlurryAndroid.logEvent(a_eventName, a_timed);
        }
    }
	
	public void EndFlurryTimedEvent(string a_eventName)
	{
		if(Instance != this)
		{
			return;
		}

		if(!m_flurryEnabled)
		{
			return;
		}

		FlurryAndroid.endTimedEvent(a_eventName);
	}
	
	public void LogGameStarted()
	{
		// There is no instance check here. Before StartMixPanel finishes, the Inspector value of
		// m_mixpanelEnabled decides whether the event is sent.
		if(m_mixpanelEnabled)
		{
			Mixpanel.SendEvent("Game Started");
		}
	}
}
