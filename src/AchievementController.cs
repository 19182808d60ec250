/*
 * Keeps a single controller for leaderboard and achievement work that persists across scene loads,
 * holding leaderboard identifiers and challenge message sets assigned in the Inspector. Awake
 * makes the first copy the shared Instance and destroys later copies, and the public entry points
 * return early unless they run on that Instance. ProcessAchievementController starts a delayed
 * coroutine that refreshes leaderboard and achievement data, with the on-load path gated by a
 * PlayerPrefs flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AchievementController : MonoBehaviour
{
	public string m_leaderboardDistanceIDiOS = System.String.Empty;
	public string m_leaderboardZombieKillsIDiOS = System.String.Empty;

	public string[] m_challengeMessagesDistance;
	public string[] m_challengeMessagesZombieKills;
	public string[] m_challengeMessagesAchievements;


	/// <summary>
	/// Both show coroutines clear this flag and then yield once per frame until it becomes true.
	/// </summary>
	private bool m_authenticationComplete = false;


	public static AchievementController Instance { get; set; }


	void Awake()
	{
		if(Instance != null)
		{
			// Destroy(this) removes only this component, not its GameObject, so the first Instance
			// stays registered.
			Destroy(this);
		}
		else
		{
			Instance =  this;
			// Applies to this component's GameObject, so the Instance survives scene changes.
			DontDestroyOnLoad(this);
		}
	}	
	
	// IMPORTANT:  Call this function to initialize data.  It initializes the leaderboard data
	//             at certain times, like initial game load or upon the completion of a game.
	//             On load it only runs once.
	public void ProcessAchievementController(bool a_onLoad)
	{
		if(a_onLoad)
		{
			// The flag persists in PlayerPrefs: the first on-load call reads 0, stores 1 and
			// continues, and later on-load calls read 1 and return. Calls with a_onLoad false skip
			// this check.
			if(PlayerPrefs.GetInt("GameCenterOnLoadComplete", 0) == 0)
			{
				PlayerPrefs.SetInt("GameCenterOnLoadComplete", 1);
			}
			else
			{
				return;
			}
		}
		
		StartCoroutine(ProcessInit(1f,true));
	}
	
	// Just initialize leaderboard and achievement data after a timer delay.
	IEnumerator ProcessInit(float a_delay = 1f, bool a_refreshData = true)
	{
		// A coroutine running on a non-Instance copy ends at once without waiting.
		if(Instance != this)
		{
			yield break;
		}
		
		// WaitForSeconds uses scaled time, so with the default 1f the refresh runs about one
		// scaled second after the call.
		yield return new WaitForSeconds(a_delay);
		if(a_refreshData == true)
		{
			RefreshLeaderboardsData();
			RefreshAchievementData();
		}
	}
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	
	public void ShowAllLeaderboards()
	{
		// Calls that reach a duplicate component do nothing.
		if(Instance != this)
		{
			return;
		}
		
		StartCoroutine(ProcessShowAllLeaderboards());
	}
	
	
	public bool IsSignedIn()
	{
		return false;
	}
	
	IEnumerator ProcessShowAllLeaderboards()
	{
		m_authenticationComplete = false;
		while(m_authenticationComplete == false)
		{
			yield return null;
		}
	}
	
	public void ShowAllAchievements()
	{
		if(Instance != this)
		{
			return;
		}
		
		StartCoroutine(ProcessShowAllAchievements());
	}

	IEnumerator ProcessShowAllAchievements()
	{
		m_authenticationComplete = false;
		while(m_authenticationComplete == false)
		{
			yield return null;
		}
	}
	
	void RefreshLeaderboardsData()
	{
		if(Instance != this)
		{
			return;
		}
	}

	void RefreshAchievementData()
	{
		if(Instance != this)
		{
			return;
		}
	}	
	
	public void LeaderboardDistancePostScore(int a_score)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	public void LeaderboardZombieKillsPostScore(int a_score)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	public void PushDistanceScoreToFriends(int a_score)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	public void PushZombiesKilledScoreToFriends(int a_score)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	public void ReportAchievementZombieKills(int a_numOfKills, int a_percentageComplete = 100)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	public void ReportAchievementDistance(int a_distance, int a_percentageComplete = 100)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	string CheckAchievementExists(string a_identifier)
	{
		return System.String.Empty;
	}
	
	public void PushZombieKillsAchievementToFriends(int a_numOfKills)
	{
		if(Instance != this)
		{
			return;
		}
	}
	
	public void PushDistanceAchievementToFriends(int a_distance)
	{
		if(Instance != this)
		{
			return;
		}
	}	
}
