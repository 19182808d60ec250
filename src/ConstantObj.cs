/*
 * Keeps one object alive across scenes that stores local high scores in PlayerPrefs, passes scene
 * changes to SceneController when one exists, and asks OnlineScoreServer for the best online kills
 * and distance. The first instance to wake becomes Instance and survives scene loads; any later
 * copy destroys its whole object. Each online call first goes through StartOnlineRequest, which
 * clears the finished flag and rechecks reachability. When online, the server result fills the
 * name and score for that score type and sets the flag again, so callers check
 * AreOnlineScoresFinishedProcessed before reading the getters.
 */
using UnityEngine;

/// <summary>
/// Persistent singleton of the first scene: local high scores, scene changes through
/// SceneController, the internet check and the client of the online high-score server.
/// </summary>
public class ConstantObj : MonoBehaviour
{
	private bool m_isConnectedToInternet					= false;

	// Set false when a fetch or submit is sent, true once the server has answered it
	private bool m_onlineScoresFinishedProcessed			= false;

	private int m_onlineHighScoreZombiesKilled				= 0;
	private string m_onlineHighScoreZombiesKilledName		= string.Empty;
	private int m_onlineHighScoreDistanceTravelled			= 0;
	private string m_onlineHighScoreDistanceTravelledName	= string.Empty;

	public static ConstantObj Instance { get; private set; }

	void Awake()
	{
		if(Instance)
		{
			// The duplicate's whole GameObject is removed at once, so a scene that builds its own
			// ConstantObj never leaves a second one alive.
			DestroyImmediate(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);

			// Reachability is read once here; IsConnectedToInternet returns this stored value
			// until a refresh or an online request reads it again.
			RefreshCheckInternetConnection();
		}
	}

	// Local high scores
	public int GetHighScoreZombiesKilled()
	{
		return PlayerPrefs.GetInt("HighScoreZombiesKilled", 0);
	}

	public int GetHighScoreDistanceTravelled()
	{
		return PlayerPrefs.GetInt("HighScoreDistanceTravelled", 0);
	}

	public void SaveHighScoreZombiesKilled(int a_score)
	{
		// Only a strictly higher score is saved. The stored default is 0, so a score of zero or
		// less never replaces it.
		if(a_score > GetHighScoreZombiesKilled())
		{
			PlayerPrefs.SetInt("HighScoreZombiesKilled", a_score);
		}
	}

	public void SaveHighScoreDistanceTravelled(int a_score)
	{
		if(a_score > GetHighScoreDistanceTravelled())
		{
			PlayerPrefs.SetInt("HighScoreDistanceTravelled", a_score);
		}
	}

	// Scene changes
	public void LoadScene(string a_sceneName)
	{
		// When no SceneController exists, the call does nothing.
		if(SceneController.Instance)
		{
			SceneController.Instance.LoadLevel(a_sceneName);
		}
	}

	public void LoadNextScene()
	{
		if(SceneController.Instance)
		{
			SceneController.Instance.LoadNextScene();
		}
	}

	// Internet connection
	public bool IsConnectedToInternet()
	{
		return m_isConnectedToInternet;
	}

	public void RefreshCheckInternetConnection()
	{
		m_isConnectedToInternet = Application.internetReachability != NetworkReachability.NotReachable;
	}

	// Online high scores
	public void FetchOnlineRanks(GameState.GameType a_gameType, GameState.ScoreType a_scoreType)
	{
		if(!StartOnlineRequest("FetchOnlineRanks"))
		{
			return;
		}

		string onlineName;
		int onlineScore;
		// The enum names, such as "KILLS", are passed to the server as strings.
		OnlineScoreServer.Fetch(a_gameType.ToString(), a_scoreType.ToString(), out onlineName, out onlineScore);
		SetOnlineHighScore(a_scoreType, onlineName, onlineScore);

		m_onlineScoresFinishedProcessed = true;
	}

	public bool AreOnlineScoresFinishedProcessed()
	{
		return m_onlineScoresFinishedProcessed;
	}

	public int GetOnlineHighScoreZombiesKilled()
	{
		return m_onlineHighScoreZombiesKilled;
	}

	public string GetOnlineHighScoreZombiesKilledName()
	{
		return m_onlineHighScoreZombiesKilledName;
	}

	public int GetOnlineHighScoreDistanceTravelled()
	{
		return m_onlineHighScoreDistanceTravelled;
	}

	public string GetOnlineHighScoreDistanceTravelledName()
	{
		return m_onlineHighScoreDistanceTravelledName;
	}

	public void SubmitOnlineScore(GameState.GameType a_gameType, GameState.ScoreType a_scoreType, string a_name, int a_score)
	{
		if(!StartOnlineRequest("SubmitOnlineScore"))
		{
			return;
		}

		string bestName;
		int bestScore;
		OnlineScoreServer.Submit(a_gameType.ToString(), a_scoreType.ToString(), a_name, a_score, out bestName, out bestScore);
		SetOnlineHighScore(a_scoreType, bestName, bestScore);

		m_onlineScoresFinishedProcessed = true;
	}

	// Marks a request as sent; without internet no answer will come, so it stays unfinished
	private bool StartOnlineRequest(string a_request)
	{
		m_onlineScoresFinishedProcessed = false;

		RefreshCheckInternetConnection();
		if(!m_isConnectedToInternet)
		{
			Debug.Log(a_request + ": no internet connection");
		}

		// A false result stops the caller before any server call, leaving the flag false.
		return m_isConnectedToInternet;
	}

	private void SetOnlineHighScore(GameState.ScoreType a_scoreType, string a_name, int a_score)
	{
		// Score types other than KILLS and DISTANCE change nothing.
		switch(a_scoreType)
		{
		case GameState.ScoreType.KILLS:
			m_onlineHighScoreZombiesKilled		= a_score;
			m_onlineHighScoreZombiesKilledName	= a_name;
			break;
		case GameState.ScoreType.DISTANCE:
			m_onlineHighScoreDistanceTravelled		= a_score;
			m_onlineHighScoreDistanceTravelledName	= a_name;
			break;
		}
	}
}
