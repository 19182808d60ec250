/*
 * Runs the lives mission: each time it is shown it sets a zombie-hit goal of m_zombieIncVal times
 * a counter. Every frame until the game is over, it compares the game's total zombie hit count to
 * that goal. When the goal is reached, it grants lives, registers the completion, hides the panel
 * and raises the next goal.
 */
using UnityEngine;
using System.Collections;

public class MissionLives : Mission 
{
	public UISprite		m_icon;
	public UILabel		m_currentZombieCountLabel;
	
	private bool		m_transitioning;
	
	private bool		m_active;
	
	private int			m_zombieCountToReach = 3;
	public int			m_zombieIncVal = 100;
	private int 		m_zombieIncCounter = 1;
	public int			m_liveIncVal = 1;

	// Use this for initialization
	void Start() 
	{
		StartCoroutine(ProcessMission());
	}

	public override void Show()
	{
		if (m_active)
		{
			return;
		}
		
		base.Show();

		// With the default step of 100, the goals run 100, 200, 300 over successive missions,
		// measured against the running total of zombie hits.
		m_zombieCountToReach = m_zombieIncVal * m_zombieIncCounter;
			
		if (m_currentZombieCountLabel)
		{
			m_currentZombieCountLabel.text = m_zombieCountToReach.ToString();
		}

		m_active = true;
	}

	public override IEnumerator Hide()
	{
		if (!m_active)
		{
			yield break;
		}
		
		m_active = false;
		
		StartCoroutine(base.Hide());
		
		m_transitioning = false;
		
		if (GameState.Instance)
		{
			GameState.Instance.MissionLivesOver();
		}

		yield return null;
	}

	IEnumerator ProcessMission()
	{
		// Process the mission until the game is over or player has been killed
		while (GameState.Instance && !GameState.Instance.IsGameOver())
		{
			// Mission complete, start a new mission!
			if (GameState.Instance.GetZombieHitCount() >= m_zombieCountToReach && !m_transitioning && m_active)
			{
				if (Player.Instance)
				{
					Player.Instance.IncLife(m_liveIncVal);
				}
				
				GameState.Instance.RegisterLivesMissionCompleted();
			
				m_transitioning = true;
				
				StartCoroutine(Hide());
				
				// Incremented after Hide, so the higher goal takes effect at the next Show.
				m_zombieIncCounter++;
			}
			
			// Wait for next process iteration
			yield return null;
		}
	}
}
