/*
 * Runs one round of the endless drive. A single registered instance pushes a rising speed to the
 * player's rotation and to the path system, accumulates distance, counts zombie hits, rotates the
 * fuel and lives missions, shows help labels in order and ends the round. Start launches three
 * coroutines: SpeedTimer raises the speed on a fixed interval up to a cap, Missions swaps mission
 * panels whenever a flag asks for one, and ProcessHelpLabels walks the help labels once.
 * ZombieOutbreak and EndOutbreak are a pair that ramp the speed up to the turbo value and back to
 * the saved speed, switching music, cap and mission type. GameOver stops the speed loop, logs the
 * round's stats and shows the results screen after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameState : MonoBehaviour
{
    // Changing the game speed and parameters
    public float m_startSpeed = 12.5f;
    /// <summary>
    /// Seconds between speed steps. With the defaults, 12.5 rising by 0.25 every 5 seconds reaches
    /// the cap of 30 after 70 steps, about 350 seconds.
    /// </summary>
    public float m_incSpeedEvery = 5f;
    public float m_incSpeedBy = 0.25f;
    /// <summary>
    /// ZombieOutbreak replaces this cap with m_turboSpeed, and EndOutbreak or ResetZombies restore
    /// the value saved in Awake.
    /// </summary>
    public float m_incSpeedCap = 30f;
    public float m_turboSpeed = 50f;

    // Changing player rotate speed
    public int m_playerRotDir = 1;
    /// <summary>
    /// Multiplies the speed to give the player's rotation speed, signed by m_playerRotDir, so a
    /// speed of 12.5 gives 2.5.
    /// </summary>
    public float m_playerRotDampener = 0.2f;

    // Spawn stuff
    public int m_spawnZombiePercentage = 20;
    /// <summary>
    /// Used while an outbreak runs; m_spawnZombiePercentageOriginal keeps the Awake value so
    /// ResetZombies can restore it.
    /// </summary>
    public int m_spawnZombiePercentageOutbreak = 60;
    private int m_spawnZombiePercentageOriginal;

    public enum GameType
    {
        NORMAL
    };

    public enum ScoreType
    {
        KILLS,
        DISTANCE
    };

    public GameType m_gameType = GameType.NORMAL;

    // Singleton
    public static GameState Instance
    {
        get;
        set;
    }

    private bool m_gameOver = false;

    /// <summary>
    /// Speed at the moment an outbreak began while none was active; EndOutbreak ramps down to it
    /// and ResetZombies jumps back to it.
    /// </summary>
    float m_savedSpeed;
    float m_savedIncSpeedCap;

    /// <summary>
    /// True from ZombieOutbreak until EndOutbreak finishes; it decides which fuel mission is shown
    /// and which counter a completed fuel mission adds to.
    /// </summary>
    private bool m_turboActive = false;
    private int m_turboActiveCountPerGame;

    // Player
    public Player m_player;

    // Score
    private int m_zombieHitCount = 0;
    public UILabel m_zombieHitCountLabel;


    // Fuel Mission: Zombies
    public MissionFuel m_missionFuelZombie;
    /// <summary>
    /// Starts true so the first pass of Missions shows a fuel mission; MissionFuelOver sets it
    /// again to request a swap.
    /// </summary>
    private bool m_needNewMissionFuel = true;
    private int m_missionsCompletedFuelZombies;


    // Fuel Mission: Cars
    public MissionFuel m_missionFuelCar;
    private int m_missionsCompletedFuelCar;


    // Lives Mission
    public MissionLives m_missionLivesZombie;
    private bool m_needNewMissionLives = true;
    private int m_missionsCompletedLivesZombies;

    // Distance
    public UILabel m_distanceLabel;
    private float m_distance = 0;

    // Help Labels
    public HelpLabel[] m_helpLabel;
    public float m_delayBetweenHelpLabel = 0.5f;
    public float m_helpLabelDuration = 2;

    public void IncTurboActiveCount()
    {
        m_turboActiveCountPerGame++;
    }

    public bool IsTurboActive()
    {
        return m_turboActive;
    }

    public float GetSpeed()
    {
        return m_startSpeed;
    }

    public float GetSpeedMax()
    {
        return m_incSpeedCap;
    }

    public int GetZombieHitCount()
    {
        return m_zombieHitCount;
    }

    public void MissionFuelOver()
    {
        m_needNewMissionFuel = true;
    }

    public void MissionLivesOver()
    {
        m_needNewMissionLives = true;
    }

    public float GetDistance()
    {
        return m_distance;
    }

    #region achievements

    public void RegisterLivesMissionCompleted()
    {
        m_missionsCompletedLivesZombies++;
    }

    /// <summary>
    /// A finished fuel mission counts against cars during an outbreak and against zombies
    /// otherwise.
    /// </summary>
    public void RegisterFuelMissionCompleted()
    {
        if (m_turboActive)
        {
            m_missionsCompletedFuelCar++;
        }
        else
        {
            m_missionsCompletedFuelZombies++;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_missionCompleteSound, Vector3.zero, 1, 1);
        }
    }

    #endregion

    /// <summary>
    /// Adds a_val to the round's count and shows it with culture group separators, e.g. 1234 as
    /// 1,234 in English cultures, then bounces the label. It also adds to two stored totals: the
    /// visible one only while achievements are signed in, the hidden one on every call.
    /// </summary>
    public void IncZombieHitCount(int a_val = 1)
    {
        m_zombieHitCount += a_val;

        if (m_zombieHitCountLabel)
        {
            m_zombieHitCountLabel.text = string.Format("{0:n0}", m_zombieHitCount);

            // Animate the score
            Hashtable h = new Hashtable();
            h.Add("name", "bounce");
            h.Add("amount", new Vector3(1.3f, 1.3f, 1.3f));
            h.Add("time", 0.5f);
            h.Add("easetype", "easeOutBounce");
            h.Add("looptype", "none");
            iTween.PunchScale(m_zombieHitCountLabel.gameObject, h);
        }

        // Achievements
        if (AchievementController.Instance && AchievementController.Instance.IsSignedIn())
        {
            // Reads the stored total before writing, so it becomes the previous total plus a_val;
            // the achievement is then reported with the new value.
            PlayerPrefs.SetInt("ZombieHitCountTotal", GetZombieHitCountTotal() + a_val);

            if (AchievementController.Instance)
            {
                AchievementController.Instance.ReportAchievementZombieKills(GetZombieHitCountTotal(), 100);
            }
        }

        PlayerPrefs.SetInt("ZombieHitCountTotalHidden", GetZombieHitCountTotalHidden() + a_val);
    }

    public int GetZombieHitCountTotal()
    {
        return PlayerPrefs.GetInt("ZombieHitCountTotal", 0);
    }

    public int GetZombieHitCountTotalHidden()
    {
        return PlayerPrefs.GetInt("ZombieHitCountTotalHidden", 0);
    }

    /// <summary>
    /// The first instance registers itself; a later copy destroys its whole game object before
    /// touching any state. The cap and spawn percentage are saved so that outbreaks can be undone.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Instance = this;

        m_spawnZombiePercentageOriginal = m_spawnZombiePercentage;
        m_savedIncSpeedCap = m_incSpeedCap;

        if (AdvertBannerController.Instance)
        {
            AdvertBannerController.Instance.ShowBanner();
        }

        // Statistics
        if (StatsController.Instance)
        {
            StatsController.Instance.LogFlurryEvent("Game Time", null, true);
            StatsController.Instance.LogGameStarted();
        }

        // Ads
        if (AdCompanyController.Instance)
        {
            AdCompanyController.Instance.FirstLevelIsLoaded();
        }
    }

    void Start()
    {
        // Only the registered instance starts the coroutines, so speed and missions are driven
        // once.
        if (Instance != this)
        {
            return;
        }

        // Set player and pathsystem speed
        ApplySpeed();

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_inGameMusic, 1);
        }

        StartCoroutine(SpeedTimer());
        StartCoroutine(Missions());
        StartCoroutine(ProcessHelpLabels());
    }

    /// <summary>
    /// Each label in array order waits out any pause, waits m_delayBetweenHelpLabel, fades in until
    /// it reports shown, stays for m_helpLabelDuration, then fades out until hidden before the next
    /// one starts. With the defaults and one-second fades, each label takes about 4.5 seconds.
    /// </summary>
    private IEnumerator ProcessHelpLabels()
    {
        int hIndex = 0;

        while (hIndex < m_helpLabel.Length)
        {
            // Check if paused
            while (PauseMenu.Instance && PauseMenu.Instance.IsPaused())
            {
                yield return null;
            }

            // Delay between help labels
            yield return new WaitForSeconds(m_delayBetweenHelpLabel);

            // Show Help Label
            m_helpLabel[hIndex].Show();

            while (!m_helpLabel[hIndex].IsShow())
            {
                yield return null;
            }

            // Keep Help Label on screen for duration
            yield return new WaitForSeconds(m_helpLabelDuration);

            hIndex++;

            // Hide Help Label
            if (hIndex > 0)
            {
                m_helpLabel[hIndex - 1].Hide();

                while (!m_helpLabel[hIndex - 1].IsHidden())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// After each interval, once unpaused, the speed rises by m_incSpeedBy, is clamped at the
    /// current cap and is pushed out. Game over is checked only after a full step, so the loop can
    /// end up to one interval late. On exit it zeroes the player rotation and the path speed.
    /// </summary>
    private IEnumerator SpeedTimer()
    {
        if (Instance != this)
        {
            yield break;
        }

        while(!m_gameOver)
        {
            yield return new WaitForSeconds(m_incSpeedEvery);

            // Check if paused
            while (PauseMenu.Instance && PauseMenu.Instance.IsPaused())
            {
                yield return null;
            }

            m_startSpeed += m_incSpeedBy;

            // During an outbreak the cap is m_turboSpeed, so steps continue above the normal cap.
            if (m_startSpeed > m_incSpeedCap)
            {
                m_startSpeed = m_incSpeedCap;
            }
         
            // Set player speed
            if (m_player)
            {
                m_player.m_rotSpeed = m_playerRotDir * (m_startSpeed * m_playerRotDampener);
            }

            // Set pathsystem speed
            if (PathSystem.Instance)
            {
                PathSystem.Instance.m_speed = m_startSpeed;
            }

            yield return null;
        }
        
        // Set player speed
        if (m_player)
        {
            m_player.m_rotSpeed = 0;
        }

        // Set pathsystem speed
        if (PathSystem.Instance)
        {
            PathSystem.Instance.m_speed = 0;
        }
    }
    
    /// <summary>
    /// Distance grows by speed times frame time, so 12.5 for 2 seconds adds 25 metres. It advances
    /// only while a PauseMenu instance exists and is unpaused. The label shows the value from
    /// before this frame's step.
    /// </summary>
    void Update()
    {
        if (!m_gameOver)
        {
            if (PauseMenu.Instance && !PauseMenu.Instance.IsPaused())
            {
                // Distance label
                if (m_distanceLabel)
                {
                    m_distanceLabel.text = string.Format("{0:n0}", m_distance) + "m";
                }

                // Distance
                m_distance += Time.deltaTime * m_startSpeed;

                // Achievements
                if (AchievementController.Instance)
                {
                    // The cast truncates, so 99.9 metres is reported as 99.
                    AchievementController.Instance.ReportAchievementDistance((int)m_distance, 100);
                }
            }
        }
    }

    /// <summary>
    /// Reports false on any instance other than the registered one.
    /// </summary>
    public bool IsGameOver()
    {
        if(Instance != this)
        {
            return false;
        }

        return m_gameOver;
    }
    
    /// <summary>
    /// The flag is set first so ApplySpeed stops pushing speeds and the SpeedTimer and Missions
    /// loops end at their next check. Stats are logged before the delayed results sequence starts.
    /// </summary>
    public void GameOver()
    {
        if (Instance != this)
        {
            return;
        }

        m_gameOver = true;

        // Statistics
        if (StatsController.Instance)
        {
            StatsController.Instance.EndFlurryTimedEvent("Game Time");

            Dictionary<string, string> gs = new Dictionary<string, string>();
            gs.Add("Zombies Hit Per Game", m_zombieHitCount.ToString());
            gs.Add("Distance Per Game", m_distance.ToString("f0"));
            gs.Add("Fuel Missions Completed - Zombies", m_missionsCompletedFuelZombies.ToString());
            gs.Add("Fuel Missions Completed - Cars", m_missionsCompletedFuelCar.ToString());
            gs.Add("Life Missions Completed", m_missionsCompletedLivesZombies.ToString());
            gs.Add("No Damage Specials", m_turboActiveCountPerGame.ToString());

            StatsController.Instance.LogFlurryEvent("Game Stats", gs, false);
        }

        StartCoroutine(ProcessGameOver());
    }

    private IEnumerator ProcessGameOver()
    {
        yield return new WaitForSeconds(1.5f);

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayClipAtPoint(SoundManager.Instance.m_resultsScreenSound, Vector3.zero, 1, 1);
            SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_resultsScreenMusic, 1);
        }

        if (ResultsScreen.Instance)
        {
            ResultsScreen.Instance.Show();
        }
    }

    /// <summary>
    /// Restores speed, cap and spawn rate to their saved values in one step, without ramping;
    /// ignored while an outbreak is active.
    /// </summary>
    public void ResetZombies()
    {
        if (m_turboActive)
        {
            return;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_inGameMusic, 1);
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayCarEngineClipAtPoint(SoundManager.Instance.m_normalCarEngineSound, Vector3.zero, 1, 1);
        }

        m_startSpeed = m_savedSpeed;
        m_incSpeedCap = m_savedIncSpeedCap;
        m_spawnZombiePercentage = m_spawnZombiePercentageOriginal;
    }

    /// <summary>
    /// Every call counts a special and switches music, engine sound, cap and spawn rate. Only a
    /// call with no outbreak active saves the speed and starts the ramp, so a repeated call keeps
    /// the first saved speed.
    /// </summary>
    public void ZombieOutbreak()
    {
        IncTurboActiveCount ();

        if (!m_turboActive)
        {
            m_savedSpeed = m_startSpeed;
            m_turboActive = true;
            StartCoroutine(StartOutbreak());
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_inGameNoDamgeMusic, 1);
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlayCarEngineClipAtPoint(SoundManager.Instance.m_copCarEngineSound, Vector3.zero, 1, 1);
        }

        m_incSpeedCap = m_turboSpeed;
        m_spawnZombiePercentage = m_spawnZombiePercentageOutbreak;

        // Reset missions
        MissionFuelOver();
    }

    /// <summary>
    /// Each frame adds 5 units per second, clamped at m_turboSpeed and pushed through ApplySpeed;
    /// going from 12.5 to 50 takes 7.5 seconds.
    /// </summary>
    private IEnumerator StartOutbreak()
    {
        while(m_startSpeed < m_turboSpeed)
        {
            float speed = m_startSpeed + (5 * Time.deltaTime);

            if(speed > m_turboSpeed)
            {
                speed = m_turboSpeed;
            }

            m_startSpeed = speed;
            ApplySpeed();
            yield return null;
        }

        m_startSpeed = m_turboSpeed;
    }

    // Pushes the speed to the player and the path system: at the start and on each frame of an
    // outbreak ramp, until game over halts them.
    private void ApplySpeed()
    {
        if (m_gameOver)
        {
            return;
        }

        if (m_player)
        {
            m_player.m_rotSpeed = m_playerRotDir * (m_startSpeed * m_playerRotDampener);
        }

        if (PathSystem.Instance)
        {
            PathSystem.Instance.m_speed = m_startSpeed;
        }
    }

    /// <summary>
    /// Public coroutine that the caller must start. It lowers the speed by 12.5 per second down to
    /// the saved speed, so 50 to 12.5 takes 3 seconds. It then restores the cap, clears the
    /// outbreak flag and requests the fuel mission swap back to zombies.
    /// </summary>
    public IEnumerator EndOutbreak()
    {
        while(m_startSpeed > m_savedSpeed)
        {
            float speed = m_startSpeed - (12.5f * Time.deltaTime);

            if(speed < m_savedSpeed)
            {
                speed = m_savedSpeed;
            }

            m_startSpeed = speed;
            ApplySpeed();
            yield return null;
        }

        m_startSpeed = m_savedSpeed;

        m_incSpeedCap = m_savedIncSpeedCap;
        m_turboActive = false;

        // Reset missions
        MissionFuelOver();
    }

    /// <summary>
    /// Polls each frame until game over. A fuel request shows the car mission and highlights cars
    /// during an outbreak, otherwise the zombie mission and zombies, hiding and resetting the
    /// other. The flag clears even if a mission field is unset. A lives request hides and re-shows
    /// the lives mission.
    /// </summary>
    private IEnumerator Missions()
    {
        while (!IsGameOver())
        {
            if (m_needNewMissionFuel)
            {
                if (m_missionFuelCar && m_missionFuelZombie)
                {
                    if (m_turboActive)
                    {
                        m_missionFuelCar.Show();
                        HighlightCarMaterials();

                        StartCoroutine(m_missionFuelZombie.Hide());
                        ResetZombieMaterials();
                    }
                    else
                    {
                        StartCoroutine(m_missionFuelCar.Hide());
                        ResetCarMaterials();

                        m_missionFuelZombie.Show();
                        HighlightZombieMaterials();
                    }
                }

                m_needNewMissionFuel = false;
            }

            if (m_needNewMissionLives)
            {
                if (m_missionLivesZombie)
                {
                    StartCoroutine(m_missionLivesZombie.Hide());
                    m_missionLivesZombie.Show();
                }

                m_needNewMissionLives = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Matches tagged objects whose name contains the target's name, which also matches "(Clone)"
    /// instances; objects without a PathObject are skipped.
    /// </summary>
    private void HighlightZombieMaterials()
    {
        if (!m_missionFuelZombie)
        {
            return;
        }

        GameObject[] go = GameObject.FindGameObjectsWithTag("Zombie");

        foreach (GameObject g in go)
        {
            if (g.name.Contains(m_missionFuelZombie.GetTarget().name))
            {
                if (g.GetComponent<PathObject>())
                {
                    g.GetComponent<PathObject>().Highlight();
                }
            }
        }
    }

    private void HighlightCarMaterials()
    {
        if (!m_missionFuelCar)
        {
            return;
        }

        GameObject[] go = GameObject.FindGameObjectsWithTag("Car");

        foreach (GameObject g in go)
        {
            if (g.name.Contains(m_missionFuelCar.GetTarget().name))
            {
                if (g.GetComponent<PathObject>())
                {
                    g.GetComponent<PathObject>().Highlight();
                }
            }
        }
    }

    /// <summary>
    /// Resets every tagged object's material, whatever the current target.
    /// </summary>
    private void ResetZombieMaterials()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("Zombie");

        foreach (GameObject g in go)
        {
            g.GetComponent<PathObject>().ResetMaterial();
        }
    }

    private void ResetCarMaterials()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("Car");

        foreach (GameObject g in go)
        {
            g.GetComponent<PathObject>().ResetMaterial();
        }
    }
}
