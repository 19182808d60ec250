/*
 * Runs the main menu scene: it registers a single instance, shows the stored high scores, animates
 * the button panel in, and routes all four menu buttons to one click handler. Awake captures the
 * car's and zombie's start positions before Start launches ProcessCar. ProcessCar then loops
 * forever, driving both toward a finish point, snapping them back, and pausing. Update pulses the
 * logo eyes' alpha each frame. Start, Update and ProcessCar all return early on any instance other
 * than the registered one.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// Moved by ProcessCar toward m_carFinishPos each frame and reset to its Awake position at the
	/// end of every lap.
	/// </summary>
	public GameObject	m_car;
	public Transform	m_carFinishPos;
	public GameObject	m_zombie;
	public UISprite		m_logoEyes;
	/// <summary>
	/// False while the eyes' alpha is rising toward 1, and true while it is falling toward 0.2.
	/// </summary>
	private bool		m_logoEyesFade = false;
	
	public UIButton 	m_driveBtn;
	public UIButton		m_leaderboardsBtn;
	public UIButton		m_achievementsBtn;
	
	public UIButton		m_restoreTransactionsBtn;
	
	public UILabel		m_highScoreZombiesKilledLabel;
	public UILabel		m_highScoreDistanceTravelledLabel;
	
	public GameObject	m_buttons;
    public GameObject   m_buttoniOS;
    public GameObject   m_buttonLogo;
	
    /// <summary>
    /// Captured in Awake and restored whenever the car gets within 2 units of the finish point.
    /// </summary>
    private Vector3     m_carStartPos = Vector3.zero;
	public float		m_carSpeed = 1.0f;
	public float		m_zombieSpeed = 1.0f;
    private Vector3     m_zombieStartPos = Vector3.zero;
	
	private float		m_logoEyesFadeSpeed = 0.5f;
	
    #region singleton
    /// <summary>
    /// Set by the first MainMenu to run Awake; the other methods compare against it to ignore
    /// duplicates.
    /// </summary>
    public static MainMenu  Instance { get; set; }
    #endregion

    void Awake()
    {
        if (Instance != null)
        {
            // Only this component is destroyed, not its GameObject, and the return skips all the
            // setup below for the duplicate.
            Destroy(this);
            return;
        }
        else
        {
            Instance = this;
        }
		
        // Must be read before ProcessCar starts moving the objects, or the lap reset would return
        // them to a mid-lap point.
        m_carStartPos = m_car.transform.position;
        m_zombieStartPos = m_zombie.transform.position;

        if (m_buttoniOS)
        {
        	m_buttoniOS.SetActive(false);
        }
        
        if (m_buttonLogo)
        {
        	m_buttonLogo.SetActive(true);
        }
        
        if (m_driveBtn)
        {
            // All four buttons share OnClick, which tells them apart by comparing the clicked
            // GameObject against each button.
            UIEventListener.Get(m_driveBtn.gameObject).onClick += OnClick;
        }
        
        if (m_leaderboardsBtn)
        {
            UIEventListener.Get(m_leaderboardsBtn.gameObject).onClick += OnClick;
        }
        
        if (m_achievementsBtn)
        {
            UIEventListener.Get(m_achievementsBtn.gameObject).onClick += OnClick;
        }
        
        if (m_restoreTransactionsBtn)
        {
            UIEventListener.Get(m_restoreTransactionsBtn.gameObject).onClick += OnClick;
        }
        
        // Without ConstantObj, both labels keep whatever text they already had.
        if (ConstantObj.Instance)
        {
            if (m_highScoreZombiesKilledLabel)
            {
                m_highScoreZombiesKilledLabel.text = ConstantObj.Instance.GetHighScoreZombiesKilled().ToString();
            }
            
            if (m_highScoreDistanceTravelledLabel)
            {
                m_highScoreDistanceTravelledLabel.text = ConstantObj.Instance.GetHighScoreDistanceTravelled().ToString() + " m";
            }
        }

        if (m_buttons && m_buttons.GetComponent<iTweenUITransition>())
        {
            StartCoroutine(m_buttons.GetComponent<iTweenUITransition>().Show());
        }
    }

    /// <summary>
    /// Removes exactly the handlers Awake added; removing a delegate that was never added leaves
    /// the event unchanged.
    /// </summary>
    void Disable()
    {
        if (m_driveBtn)
        {
            UIEventListener.Get(m_driveBtn.gameObject).onClick -= OnClick;
   		}
   		
   		if (m_leaderboardsBtn)
        {
            UIEventListener.Get(m_leaderboardsBtn.gameObject).onClick -= OnClick;
   		}
   		
   		if (m_achievementsBtn)
        {
            UIEventListener.Get(m_achievementsBtn.gameObject).onClick -= OnClick;
   		}
   		
        if (m_restoreTransactionsBtn)
        {
            UIEventListener.Get(m_restoreTransactionsBtn.gameObject).onClick -= OnClick;
   		}
    }

    void Start()
    {
    	// Only the registered instance starts the music, the achievement processing and the car
    	// loop.
    	if (Instance != this)
        {
            return;
        }
	
		if (SoundManager.Instance)
		{
			SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_mainMenuMusic, 1.0f);
		}
        
        if (AchievementController.Instance) 
        {
            AchievementController.Instance.ProcessAchievementController(true);
        }
        
        StartCoroutine(ProcessCar());
    }

    // Update is called once per frame
    void Update() 
    {
    	if (Instance != this)
        {
            return;
        }
		
		// The alpha ping-pongs between 0.2 and 1.0 at 0.5 per second, so with the default speed
		// each half of the cycle takes 1.6 seconds.
		if (m_logoEyes)
		{
			Color alpha = m_logoEyes.color;
			
			if (m_logoEyesFade == false)
			{
				alpha.a += m_logoEyesFadeSpeed * Time.deltaTime;
				
				// Clamping before flipping direction keeps the alpha from overshooting past 1 when
				// a frame has a large deltaTime.
				if (alpha.a > 1.0f)
				{
					alpha.a = 1.0f;
					
					m_logoEyesFade = true;
				}
			}
			else
			{
				alpha.a -= m_logoEyesFadeSpeed * Time.deltaTime;
				
				if (alpha.a < 0.2f)
				{
					alpha.a = 0.2f;
					
					m_logoEyesFade = false;
				}
			}
			
			m_logoEyes.color = alpha;
		}
    }

    /// <summary>
    /// Each lap resets the zombie, then moves the car and the zombie one step per frame until the
    /// car is within 2 units of the finish. It then teleports both back to their start positions
    /// and waits before the next lap.
    /// </summary>
    IEnumerator ProcessCar()
    {
        if (Instance != this)
        {
            yield break;
        }

        while (true)
        {
            // A car hit deactivates the zombie, so Reset reactivates it and gives it a fresh
            // random skin for the new lap.
            m_zombie.GetComponent<MenuZombie>().Reset();

            bool finished = false;
            
            while (!finished)
            {
                Vector3 carPos = m_car.transform.position;
                Vector3 zombiePos = m_zombie.transform.position;
                // The zombie moves along the car-to-finish direction too, so the two travel
                // parallel and only their speeds differ.
                Vector3 direction = m_carFinishPos.position - carPos;
                
                float distance = direction.magnitude;
                
                // For example, with m_carSpeed 1 and the finish 10 units away, the car resets
                // after about 8 seconds.
                if (distance < 2.0f)
                {
                    carPos = m_carStartPos;
                    zombiePos = m_zombieStartPos;
                    finished = true;
                }
                else
                {
                    carPos += direction.normalized * m_carSpeed * Time.deltaTime;
                    zombiePos += direction.normalized * m_zombieSpeed * Time.deltaTime;
                }
                
                m_car.transform.position = carPos;
                m_zombie.transform.position = zombiePos;

                yield return null;
            }

            // Random.Range with floats can return any value from 2 to 6 inclusive, so laps are
            // spaced 2 to 6 seconds apart.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 6.0f));

            yield return null;
        }
    }

    void OnClick(GameObject a_obj)
    {
		if (SoundManager.Instance)
    	{
    		// The click sound plays before dispatch, so it plays for any clicked object, even one
    		// that matches no button.
    		SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_normalButtonSound, Vector3.zero, 0.85f, 1.15f);
    	}
    	
    	if (a_obj == m_driveBtn.gameObject)
		{
            if (ConstantObj.Instance)
            {
                ConstantObj.Instance.LoadScene("Game");
            }
            
            if (StatsController.Instance)
            {
                StatsController.Instance.LogFlurryEvent("Navigation - Main Menu", "Button", "Play", false);
            }
        }
		else if (a_obj == m_leaderboardsBtn.gameObject)
		{
            if (AchievementController.Instance)
            {
                AchievementController.Instance.ShowAllLeaderboards();
            }
            
            if (StatsController.Instance)
            {
                StatsController.Instance.LogFlurryEvent("Navigation - Main Menu", "Button", "Leaderboards", false);
            }
		}
		else if (a_obj == m_achievementsBtn.gameObject)
		{
            if (AchievementController.Instance)
            {
                AchievementController.Instance.ShowAllAchievements();
            }
            
            if (StatsController.Instance)
            {
                StatsController.Instance.LogFlurryEvent("Navigation - Main Menu", "Button", "Achievements", false);
            }
		}
		else if  (a_obj == m_restoreTransactionsBtn.gameObject)
		{
            if (PurchaseController.Instance) 
            {
                PurchaseController.Instance.RestoreTransactions();
            }
            
            if (StatsController.Instance)
            {
                StatsController.Instance.LogFlurryEvent("Navigation - Main Menu", "Button", "Restore Transactions", false);
            }
        }
    }
}
