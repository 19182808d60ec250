/*
 * Shows the end-of-run results: the run's distance and kill count, a licence-plate label chosen by
 * kill tier, and the best online scores fetched through ConstantObj. Show makes the screen visible
 * and starts ProcessShow. ProcessShow posts both scores to AchievementController, requests the
 * online ranks and polls for them for about six seconds. It then shows either the name-entry area,
 * when the run beats an online best, or the general buttons. OnClick handles every button;
 * submitting sends the flagged scores under the entered name, and SwapAreas polls again before
 * switching back to the general buttons.
 */
using UnityEngine;
using System.Collections;

public class ResultsScreen : MonoBehaviour {

	public UIButton m_mainMenuBtn = null;
	public UIButton m_tryAgainBtn = null;
	public UIButton m_otherGamesBtn = null;

	public UIButton m_submitHighScore = null;
	public UIButton m_leaderboardsBtn = null;
	public UIButton m_achievementsBtn = null;

	public GameObject m_otherGamesPanel = null;
	
	public UILabel m_distanceVal = null;
	public UILabel m_distanceMeters = null;
	public UILabel m_distanceOnlineName = null;
	public UILabel m_distanceOnlineScore = null;
	public UILabel m_distanceOnlineScoreMeters = null;
	public GameObject m_distanceOnlineLoadingIcon = null;
	/// <summary>
	/// Set by ProcessShow when this run's distance beats the fetched online best; the submit branch
	/// of OnClick reads it to decide whether the distance is sent.
	/// </summary>
	private bool m_submitDistanceOnline = false;
	
	public UILabel m_killsVal = null;
	public UILabel m_killsOnlineName = null;
	public UILabel m_killsOnlineScore = null;
	public GameObject m_killsOnlineLoadingIcon = null;
	/// <summary>
	/// Same role as m_submitDistanceOnline, for the kill count.
	/// </summary>
	private bool m_submitKillsOnline = false;
	
	public GameObject m_licensePlate = null;
	public UILabel m_licensePlateText = null;
	
	public GameObject m_generalButtonArea = null;
	public GameObject m_highScoreArea = null;
	public UIInput m_highScoreName = null;
	public GameObject m_highScoreLoadingIcon = null;
	/// <summary>
	/// Set after the first submission, and nothing in this class clears it, so later presses of the
	/// submit button return early.
	/// </summary>
	private bool m_highScoreSubmitted = false;
	
	/// <summary>
	/// Set by the first Awake; Start, ProcessShow, Hide and OnClick return early on any other copy.
	/// </summary>
	public static ResultsScreen Instance {
		get;
		set;
	}

	void Awake () {
		// A second copy removes its whole game object, so only the first one ever registers
		// handlers.
		if(Instance != null){
			Destroy (gameObject);
			return;
		}

		Instance = this;

		if(m_leaderboardsBtn){
			m_leaderboardsBtn.gameObject.SetActive(false);
		}
		if(m_achievementsBtn){
			m_achievementsBtn.gameObject.SetActive(false);
		}
	
		// The screen starts hidden. Because the object is inactive from here, Unity defers Start
		// until Show first activates it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Every button shares the one OnClick handler, which tells them apart by the sender; OnDestroy
	/// removes the same subscriptions.
	/// </summary>
	void Start () {
		if(Instance != this){
			return;
		}

		if(m_mainMenuBtn){
			UIEventListener.Get(m_mainMenuBtn.gameObject).onClick += OnClick;
		}
		if(m_tryAgainBtn){
			UIEventListener.Get(m_tryAgainBtn.gameObject).onClick += OnClick;
		}
		if(m_otherGamesBtn){
			UIEventListener.Get(m_otherGamesBtn.gameObject).onClick += OnClick;
		}

		if(m_leaderboardsBtn){
			UIEventListener.Get(m_leaderboardsBtn.gameObject).onClick += OnClick;
		}
		if(m_submitHighScore){
			UIEventListener.Get(m_submitHighScore.gameObject).onClick += OnClick;
		}
		if(m_achievementsBtn){
			UIEventListener.Get(m_achievementsBtn.gameObject).onClick += OnClick;
		}
		if(m_highScoreName){
			// Limits the name that OnClick later sends with SubmitOnlineScore to 15 characters.
			m_highScoreName.maxChars = 15;
			UIEventListener.Get(m_highScoreName.gameObject).onInput += OnInput;
		}
	}

	void OnDestroy () {
		if(m_mainMenuBtn){
			UIEventListener.Get(m_mainMenuBtn.gameObject).onClick -= OnClick;
		}
		if(m_tryAgainBtn){
			UIEventListener.Get(m_tryAgainBtn.gameObject).onClick -= OnClick;
		}
		if(m_otherGamesBtn){
			UIEventListener.Get(m_otherGamesBtn.gameObject).onClick -= OnClick;
		}

		if(m_leaderboardsBtn){
			UIEventListener.Get(m_leaderboardsBtn.gameObject).onClick -= OnClick;
		}
		if(m_submitHighScore){
			UIEventListener.Get(m_submitHighScore.gameObject).onClick -= OnClick;
		}
		if(m_highScoreName){
			UIEventListener.Get(m_highScoreName.gameObject).onInput -= OnInput;
		}
		if(m_achievementsBtn){
			UIEventListener.Get(m_achievementsBtn.gameObject).onClick -= OnClick;
		}
	}

	public void Show () {
		// Both areas are hidden while the online scores load; ProcessShow later turns on exactly
		// one of them.
		gameObject.SetActive(true);

		if(m_generalButtonArea){
			m_generalButtonArea.SetActive(false);
		}
		if(m_highScoreArea){
			m_highScoreArea.SetActive(false);
		}

		StartCoroutine(ProcessShow());
	}

	/// <summary>
	/// Runs once per Show. The loading icons turn on first, and the online-score labels are filled
	/// only when the fetch reports finished within the time limit.
	/// </summary>
	public IEnumerator ProcessShow () {
		if(Instance != this){
			yield break;
		}

		if(!ConstantObj.Instance){
			yield break;
		}

		if(m_killsOnlineLoadingIcon) {
			m_killsOnlineLoadingIcon.SetActive(true);
		}
		if(m_distanceOnlineLoadingIcon) {
			m_distanceOnlineLoadingIcon.SetActive(true);
		}

		// Unless all six of these references are set, the coroutine ends here with the loading
		// icons still on and neither button area visible.
		if(m_distanceVal && m_distanceMeters && GameState.Instance && m_licensePlate && m_licensePlateText && m_killsVal) {
			float resultsDistance = GameState.Instance.GetDistance();
			// The n0 format adds group separators and rounds to a whole number, e.g. 12345.6 shows
			// as 12,346 under a culture that groups with commas.
			m_distanceVal.text = string.Format( "{0:n0}", resultsDistance );
			
			if(AchievementController.Instance) {
				// The cast truncates, so 123.9 metres posts as 123.
				AchievementController.Instance.LeaderboardDistancePostScore((int)resultsDistance);
			}
			
			Vector3 distanceMetersPos = m_distanceMeters.transform.localPosition;
			// Moves the unit label to the right by the printed width of the distance text. The
			// 1.75 factor applies only here and not to the online label below.
			Vector3 textSize = m_distanceVal.font.CalculatePrintedSize(m_distanceVal.text, false, UIFont.SymbolStyle.None) * 1.75f;
			distanceMetersPos.x += textSize.x;
			m_distanceMeters.transform.localPosition = distanceMetersPos;
			
			int resultsKills = GameState.Instance.GetZombieHitCount();
			m_killsVal.text = string.Format( "{0:n0}", resultsKills );
			
			if(AchievementController.Instance) {
				AchievementController.Instance.LeaderboardZombieKillsPostScore(resultsKills);
			}
			
			// Each bound is exclusive: 29 kills gives NOCAR4U, 30 gives LEARNER, 499 gives GOT
			// GAME, and 2500 or more gives THE BEST.
			if(resultsKills < 30) {
				m_licensePlateText.text = "NOCAR4U";
			}
			else if(resultsKills < 50) {
				m_licensePlateText.text = "LEARNER";
			}
			else if(resultsKills < 100) {
				m_licensePlateText.text = "P PLATES";
			}
			else if(resultsKills < 200) {
				m_licensePlateText.text = "NOT BAD";
			}
			else if(resultsKills < 500) {
				m_licensePlateText.text = "GOT GAME";
			}
			else if(resultsKills < 800) {
				m_licensePlateText.text = "BLOODY MESS";
			}
			else if(resultsKills < 1000) {
				m_licensePlateText.text = "MASSACRE!";
			}
			else if(resultsKills < 1300) {
				m_licensePlateText.text = "SQUISHER!";
			}
			else if(resultsKills < 1500) {
				m_licensePlateText.text = "SPLATTER!";
			}
			else if(resultsKills < 1800) {
				m_licensePlateText.text = "ZOMBIESBDEAD";
			}
			else if(resultsKills < 2500) {
				m_licensePlateText.text = "AWESOME!";
			}
			else {
				m_licensePlateText.text = "THE BEST";
			}
			
			// Both requests go out before polling, because AreOnlineScoresFinishedProcessed is
			// checked as a single flag for both.
			ConstantObj.Instance.FetchOnlineRanks(GameState.GameType.NORMAL, GameState.ScoreType.DISTANCE);
			ConstantObj.Instance.FetchOnlineRanks(GameState.GameType.NORMAL, GameState.ScoreType.KILLS);
			
			yield return new WaitForSeconds(0.3f);
			
			bool didFail = false;
			// The loop checks once per frame and adds each frame's deltaTime. It stops when the
			// scores are ready or once the total passes 6 seconds, which is about 360 frames at 60
			// frames per second.
			float timeToFail = 6.0f;
			float timeToFailTimer = 0.0f;
			
			bool areOnlineScoresFinishedProcessed = false;
			while(!areOnlineScoresFinishedProcessed && !didFail) {
				areOnlineScoresFinishedProcessed = ConstantObj.Instance.AreOnlineScoresFinishedProcessed();
				
				timeToFailTimer += Time.deltaTime;
				
				if(timeToFailTimer > timeToFail){
					didFail = true;
				}
				
				yield return null;
			}
			
			// Both flags are cleared before the comparison, so a timed-out fetch leaves them false
			// and the general buttons appear.
			m_submitDistanceOnline = false;
			m_submitKillsOnline = false;
			
			// After a timeout, the online labels keep whatever text they had before.
			if(!didFail) {
				m_killsOnlineName.text = ConstantObj.Instance.GetOnlineHighScoreZombiesKilledName();
				m_killsOnlineScore.text = ConstantObj.Instance.GetOnlineHighScoreZombiesKilled().ToString();
				
				m_distanceOnlineName.text = ConstantObj.Instance.GetOnlineHighScoreDistanceTravelledName();
				m_distanceOnlineScore.text = ConstantObj.Instance.GetOnlineHighScoreDistanceTravelled().ToString();
				
				Vector3 onlineDistanceMetersPos = m_distanceOnlineScoreMeters.transform.localPosition;
				Vector3 onlineTextSize = m_distanceOnlineScore.font.CalculatePrintedSize(m_distanceOnlineScore.text, false, UIFont.SymbolStyle.None);
				onlineDistanceMetersPos.x += onlineTextSize.x;
				m_distanceOnlineScoreMeters.transform.localPosition = onlineDistanceMetersPos;
				m_distanceOnlineScoreMeters.text = "meters";
				
				// The comparison is strict, so equalling the online best does not offer a
				// submission.
				if(resultsDistance > ConstantObj.Instance.GetOnlineHighScoreDistanceTravelled()) {
					m_submitDistanceOnline = true;
					
					// The looping punch scale keeps the beaten score bouncing while the screen is
					// open.
					iTween.PunchScale(m_distanceVal.gameObject, iTween.Hash("name",m_distanceVal.name+"bounce","amount",new Vector3(0.5f,0.5f,0.5f),"time",0.5f,"easetype","easeOutBounce","looptype","loop"));
				}
				if(resultsKills > ConstantObj.Instance.GetOnlineHighScoreZombiesKilled()) {
					m_submitKillsOnline = true;
					
					iTween.PunchScale(m_killsVal.gameObject, iTween.Hash("name",m_killsVal.name+"bounce","amount",new Vector3(0.5f,0.5f,0.5f),"time",0.5f,"easetype","easeOutBounce","looptype","loop"));
				}
				
				if(m_killsOnlineLoadingIcon) {
					m_killsOnlineLoadingIcon.SetActive(false);
				}
				if(m_distanceOnlineLoadingIcon) {
					m_distanceOnlineLoadingIcon.SetActive(false);
				}
			}
			
			// Beating either online best is enough to show the name-entry area in place of the
			// general buttons.
			if(m_submitKillsOnline || m_submitDistanceOnline) {
				if(m_generalButtonArea){
					m_generalButtonArea.SetActive(false);
				}
				if(m_highScoreArea){
					m_highScoreArea.SetActive(true);
				}
			}
			else {
				if(m_generalButtonArea){
					m_generalButtonArea.SetActive(true);
				}
				if(m_highScoreArea){
					m_highScoreArea.SetActive(false);
				}
			}
			
			// This needs an iTweenUITransition component on m_licensePlate.
			StartCoroutine(m_licensePlate.GetComponent<iTweenUITransition>().Show());
			
			if(ConstantObj.Instance) {
				// The local saves happen whether or not the online fetch timed out, and the
				// distance is truncated to an int.
				ConstantObj.Instance.SaveHighScoreDistanceTravelled((int)resultsDistance);
				ConstantObj.Instance.SaveHighScoreZombiesKilled(resultsKills);
			}
		}
	}

	public void Hide () {
		// Hide also turns off the loading icons, so a loading state does not carry over to the
		// next Show.
		if(Instance != this){
			return;
		}

		if(m_killsOnlineLoadingIcon) {
			m_killsOnlineLoadingIcon.SetActive(false);
		}
		if(m_distanceOnlineLoadingIcon) {
			m_distanceOnlineLoadingIcon.SetActive(false);
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// The sender is compared with each button in turn, and only the first match runs. A click
	/// sound plays for every click on the main instance.
	/// </summary>
	private void OnClick (GameObject a_obj) {
		if(Instance != this){
			return;
		}

		if(SoundManager.Instance) {
			SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_normalButtonSound, Vector3.zero, 0.85f, 1.15f);
		}

		if(a_obj == m_mainMenuBtn.gameObject) {
			if(ConstantObj.Instance) {
				ConstantObj.Instance.LoadScene("Menu");
			}
			
			if(StatsController.Instance) {
				StatsController.Instance.LogFlurryEvent("Navigation - Results Screen", "Button", "Main Menu", false);
			}
		}
		else if(a_obj == m_tryAgainBtn.gameObject) {
			bool rateAppShown = false;
			// When the rate-app prompt is shown, the scene reload is skipped for this click.
			if(RateApp.Instance && !RateApp.Instance.IsRateApp()){
				RateApp.Instance.Show();
				rateAppShown = true;
			}
			
			if(!rateAppShown && ConstantObj.Instance) {
				// Reloading the current level restarts the run.
				ConstantObj.Instance.LoadScene(Application.loadedLevelName);
			}
			
			if(StatsController.Instance) {
				StatsController.Instance.LogFlurryEvent("Navigation - Results Screen", "Button", "Try Again", false);
			}
		}
		else if(a_obj == m_otherGamesBtn.gameObject && m_otherGamesPanel) {
			// Hiding deactivates this screen before the other-games panel is shown.
			Hide();
			m_otherGamesPanel.SetActive(true);

			if(StatsController.Instance) {
				StatsController.Instance.LogFlurryEvent("Navigation - Results Screen", "Button", "Other Games", false);
			}
		}
		else if(a_obj == m_leaderboardsBtn.gameObject) {
			if(AchievementController.Instance){
				AchievementController.Instance.ShowAllLeaderboards();
			}
		}
		else if(a_obj == m_achievementsBtn.gameObject) {
			if(AchievementController.Instance){
				AchievementController.Instance.ShowAllAchievements();
			}
		}
		else if(a_obj == m_submitHighScore.gameObject) {
			// Stops a second submission of the same run.
			if(m_highScoreSubmitted) {
				return;
			}

			// An empty name field is filled with a default name before sending.
			if(string.IsNullOrEmpty(m_highScoreName.label.text)) {
				m_highScoreName.label.text = "Mr Awesome";
			}

			if(m_highScoreLoadingIcon) {
				m_highScoreLoadingIcon.SetActive(true);
			}
			
			// Only the flagged categories are sent. The values are read again from GameState
			// rather than taken from the labels.
			if(m_submitKillsOnline) {
				ConstantObj.Instance.SubmitOnlineScore(GameState.GameType.NORMAL, GameState.ScoreType.KILLS, m_highScoreName.label.text, GameState.Instance.GetZombieHitCount());
			}
			if(m_submitDistanceOnline) {
				ConstantObj.Instance.SubmitOnlineScore(GameState.GameType.NORMAL, GameState.ScoreType.DISTANCE, m_highScoreName.label.text, (int)GameState.Instance.GetDistance());
			}

			m_highScoreSubmitted = true;

			// SwapAreas waits for the submission to be processed and then restores the general
			// buttons.
			StartCoroutine(SwapAreas());
			
			if(StatsController.Instance) {
				StatsController.Instance.LogFlurryEvent("Navigation - Results Screen", "Button", "Submit High Score", false);
			}
		}
	}

	void OnInput (GameObject a_obj, string a_input) {
		if(a_obj == m_highScoreName.gameObject) {
		}
	}

	/// <summary>
	/// Uses the same roughly six-second polling as ProcessShow. It then restores the general
	/// buttons whether the processing finished or timed out.
	/// </summary>
	IEnumerator SwapAreas () {
		bool didFail = false;
		float timeToFail = 6.0f;
		float timeToFailTimer = 0.0f;
		
		bool areOnlineScoresFinishedProcessed = false;
		while(!areOnlineScoresFinishedProcessed && !didFail) {
			areOnlineScoresFinishedProcessed = ConstantObj.Instance.AreOnlineScoresFinishedProcessed();
			
			timeToFailTimer += Time.deltaTime;
			
			if(timeToFailTimer > timeToFail){
				didFail = true;
			}
			
			yield return null;
		}

		if(m_highScoreLoadingIcon) {
			m_highScoreLoadingIcon.SetActive(false);
		}
		if(m_generalButtonArea){
			m_generalButtonArea.SetActive(true);
		}
		if(m_highScoreArea){
			m_highScoreArea.SetActive(false);
		}
	}
}
