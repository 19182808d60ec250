/*
 * Runs the fuel mission. Show picks a random zombie type as the target, shows its sprite and draws
 * a random goal count. Other code reports hit zombies through CheckZombieIsTarget, which counts
 * matches. Every frame until the game is over, ProcessMissionFuel checks whether the goal is met;
 * if so, it adds fuel scaled by the goal, registers the completion and hides the panel.
 */
using UnityEngine;
using System.Collections;

public class MissionFuel : Mission 
{	
	public GameObject[]	m_zombies;
	public UISprite[]	m_zombieSprites;
	/// <summary>
	/// Indexes both m_zombies and m_zombieSprites, so the two arrays must line up and the sprite
	/// array must be at least as long.
	/// </summary>
	private int			m_targetIndex;
	
	private GameObject	m_target;
	private int			m_currentZombieCount;
	public UILabel		m_currentZombieCountLabel;
	
	/// <summary>
	/// Blocks a second reward in the frames between detecting completion and Hide clearing the
	/// active flag.
	/// </summary>
	private bool		m_transitioning;
	
	private bool		m_active;
	
	public int			m_zombieCountToReach = 3;
	public int 			m_zombieCountMax = 10;
	public int 			m_zombieCountMin = 2;
	public float		m_fuelIncVal = 10.0f;
	
	public GameObject GetTarget()
	{
		return m_target;
	}
	
	public bool IsActive()
	{
		return m_active;
	}

	// Use this for initialization
	void Start() 
	{
		foreach(UISprite sprite in m_zombieSprites)
		{
			sprite.gameObject.SetActive(false);
		}
		
		StartCoroutine(ProcessMissionFuel());
	}

	public override void Show()
	{
		if (m_active)
		{
			// Returning here keeps a running mission's count and target from being reset.
			return;
		}
		
		m_currentZombieCount = 0;
		
		base.Show();
		
		m_targetIndex = Random.Range(0, m_zombies.Length);
		
		m_target = m_zombies[m_targetIndex];
		
		foreach(UISprite sprite in m_zombieSprites)
		{
			sprite.gameObject.SetActive(false);
		}
		
		m_zombieSprites[m_targetIndex].gameObject.SetActive(true);
		
		// The integer Random.Range excludes its upper bound, so with the defaults the goal is 2 to
		// 9 zombies.
		m_zombieCountToReach = Random.Range(m_zombieCountMin, m_zombieCountMax);
		
		if (m_currentZombieCountLabel)
		{
			m_currentZombieCountLabel.text = m_currentZombieCount.ToString() + " of " + m_zombieCountToReach.ToString();
		}

		m_active = true;
	}

	public override IEnumerator Hide()
	{
		if (!m_active)
		{
			yield break;
		}
		
		// Clearing m_active first lets a second Hide call exit early.
		m_active = false;
		
		StartCoroutine(base.Hide());
		
		m_transitioning = false;
		
		if (GameState.Instance)
		{
			GameState.Instance.MissionFuelOver();
		}

		yield return null;
	}
	
	public void CheckZombieIsTarget(GameObject a_obj)
	{
		if (!m_target)
		{
			return;
		}
		
		if (!m_active)
		{
			return;
		}
		
		// The match is by substring of the object name, so spawned copies whose names contain the
		// target's name also count.
		if (a_obj.name.Contains(m_target.name))
		{
			m_currentZombieCount++;

			if (m_currentZombieCountLabel)
			{
				m_currentZombieCountLabel.text = m_currentZombieCount.ToString() + " of " + m_zombieCountToReach.ToString();
			}
			
			iTween.PunchScale(m_zombieSprites[m_targetIndex].gameObject, iTween.Hash("name", "spriteBounce", "amount", new Vector3(0.55f, 0.55f, 0.55f), "time", 0.75f, "easetype", "easeOutBounce", "looptype", "none"));
			
			if (SoundManager.Instance && GameState.Instance)
			{
				if (GameState.Instance.IsTurboActive())
				{
					SoundManager.Instance.PlayCarHitClipAtPoint(SoundManager.Instance.MissionCarHit, gameObject.transform.position, 0.9f, 1.1f);
				}
				else
				{
					SoundManager.Instance.PlayZombieHitClipAtPoint(SoundManager.Instance.m_missionZombieHitSound, gameObject.transform.position, 0.9f, 1.1f);
				}
			}
		}
	}

	IEnumerator ProcessMissionFuel()
	{
		// Process the mission until the game is over or player has been killed
		while (GameState.Instance && !GameState.Instance.IsGameOver())
		{
			// Mission complete, start a new mission!
			if (m_currentZombieCount >= m_zombieCountToReach && !m_transitioning && m_active)
			{
				if (Player.Instance)
				{
					// Fuel scales with the goal; for example, a goal of 5 with m_fuelIncVal 10
					// adds 50 fuel.
					Player.Instance.IncFuel(m_fuelIncVal * m_zombieCountToReach);
				}
				
				GameState.Instance.RegisterFuelMissionCompleted();
				
				m_transitioning = true;
				
				// Hide runs synchronously up to its first yield, so m_active is already false and
				// m_transitioning reset when this call returns.
				StartCoroutine(Hide());
				
				m_target = null;
			}			
		
			// Wait for next process iteration
			yield return null;
		}
	}
}
