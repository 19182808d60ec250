using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour 
{
	// Holds all the lives, disable as their lives die
	public GameObject[] m_liveGoneIcons 	= null;
	
	// Fuel guage components - Whenever the fuel goes down, we rotate the needleero so it points in a direction
	// We punch scale on the vehicle game when fuel is picked up
	public UISprite m_fuelIcon				= null;
	public UISprite m_fuelGaugeNeedle		= null;

	// For the cop car enraging it
	private float m_specialTimer			= 0f;
	public Special m_currentSpecial			= Special.NONE;
	public GameObject m_carModelOriginal	= null;
	public GameObject m_carModelCop			= null;
	
	/// <summary>
	/// Active special; NO_DAMAGE swaps in the cop car and ignores DecLife.
	/// </summary>
	public enum Special
	{
		NONE 		= 0,
		NO_DAMAGE	= 1,
	};
	
	// Rotation speed of the vehicle - Rotate to the left or the right to prepare it to be transition across
	public float m_rotSpeed					= 8f;
	public Vector3 m_rotationAngle			= Vector3.zero;
	
	private float m_fuelMax					= 100;
	public float m_fuel						= 100;
	
	// How much fuel we remove per second
	public float m_consumptionRate			= 1f;
	
	// Need to nit to trigger this once on intiialisation of low fuel warning
	public bool m_initLowFuel				= true;
	private float m_lowFuelInterval			= 2f;
	
	private int m_livesMax					= 3;
	public int m_lives						= 3;
	
	/// <summary>
	/// The needle sweeps symmetric angles; only the max is used when mapping fuel.
	/// </summary>
	public float m_fuelGaugeNeedleMax		= 75f;
	public float m_fuelGaugeNeedleMin		= -75f;
	
	public float m_fuelIconPulseSpeed		= 7.5f;
	public float m_specialTimeMax			= 20f;
	
	// To make sure the wear off from rage mode effects aren't triggered
	private bool m_triggerWearOffEffects	= true;
	
	// Singleton hook for external scripts
	public static Player Instance { get; set; }
	
	void Awake () 
	{
		if(Instance != null)
		{
			Destroy(this);
			return;
		}
		
		Instance 		= this;
		
		// The inspector starting values become the caps for IncLife and IncFuel.
		m_livesMax		= m_lives;
		m_fuelMax		= m_fuel;
	}
	
	public void DecLife(int a_live = 1)
	{
		// Immune during the special; no life is lost and no icon changes.
		if(m_currentSpecial == Special.NO_DAMAGE) return;
		
		m_lives -= a_live;
		
		// Although it's the specified lives we must disable, we don't want to go out of bounds
		if(m_liveGoneIcons.Length > m_lives && m_lives >= 0)
		{
			m_liveGoneIcons[m_lives].SetActive(true);
			
			iTween.PunchScale(m_liveGoneIcons[m_lives], iTween.Hash("name", "bounce", "amount", new Vector3(1.3f, 1.3f, 1.3f), "time", 1.5f, "easetype", "easeOutBounce", "looptype", "none"));
		}
		
		if(m_lives <= 0 && GameState.Instance)
		{
			GameState.Instance.GameOver();
		}
	}
	
	public void IncLife(int a_live = 1)
	{
		m_lives += a_live;
		
		if(m_lives > m_livesMax)
		{
			m_lives = m_livesMax;
		}
		
		// Turn the life icons off to make sure that all 
		// that should be turned off are off
		int amt = m_liveGoneIcons.Length;
		
		// Only icons below the new count are hidden; icons above stay as they were.
		for(int i = 0; i < amt; i++)
		{
			if(i < m_lives)
			{
				m_liveGoneIcons[i].SetActive(false);
			}
		}
	}
	
	public void IncFuel(float a_fuel)
	{
		if (Instance != this) return; 
		
		m_fuel += a_fuel;
		
		if(m_fuel > m_fuelMax)
		{
			m_fuel = m_fuelMax; 
		}
		
		// Perform punch scaling on the icon
		if(m_fuelIcon)
		{
			iTween.PunchScale(m_fuelIcon.gameObject, iTween.Hash("name", "bounceFuel", "amount", new Vector3(1.3f, 1.3f, 1.3f), "time", 1.5f, "easetype", "easeOutBounce", "looptype", "none"));
		}
	}
	
	// Start the coroutine to count the fuel
	void Start () 
	{
		StartCoroutine(ConsumeFuel());
	}
	
	// Remove the fuel per second - Using coroutine due to it's linear updating system
	private IEnumerator ConsumeFuel()
	{
		// Stops consuming once the game is over or no GameState exists.
		while(GameState.Instance && !GameState.Instance.IsGameOver())
		{
			// Time spent paused does not drain fuel.
			while(PauseMenu.Instance && PauseMenu.Instance.IsPaused())
			{
				yield return null;	
			}
			
			m_fuel -= Time.deltaTime * m_consumptionRate;
			
			if(m_fuel <= 0)
			{
				GameState.Instance.GameOver();
				m_fuel 				= 0;
				
				if(m_fuelIcon)
				{
					Color newColor 	= m_fuelIcon.color;
					newColor.a		= 1;
					
					m_fuelIcon.color = newColor;
				}
			}
			else if(m_fuelIcon && m_fuel <= 25f)
			{
				// Trigger audio to tell players to hurry up and get some fuel
				if(m_initLowFuel)
				{
					m_initLowFuel		= false;
				}
				
				if(SoundManager.Instance && m_fuel > 0)
				{
					// The warning countdown runs faster as fuel falls: at 12.5 fuel it drops at
					// half speed, so a beep comes about every 0.48 seconds.
					m_lowFuelInterval -= ((25f - m_fuel)/25f) * Time.deltaTime;
					if(m_lowFuelInterval < 1.76f)
					{
						m_lowFuelInterval = 2f;
						SoundManager.Instance.PlayLowFuelSound();
					}
				}
				
				// Make it transparent to and from, take the sine value and produce it with Time.time
				// that will generate a nice pulsing value
				if(m_fuelIcon)
				{
					// Alpha swings between 0 and 1 with the sine, giving a red pulse.
					Color newColor 	= new Color(1, 0, 0, (Mathf.Sin(Time.time * m_fuelIconPulseSpeed) + 1) * 0.5f);
					m_fuelIcon.color = newColor;
				}
			}
			else
			{
				if(m_fuelIcon)
				{
					m_fuelIcon.color = new Color(1, 1, 1, 1);
				}
				m_initLowFuel	 = true;
			}
			
			// Whilst removing fuel we update the fuel gauge
			UpdateFuelGauge();
			
			yield return null;	
		}
	}
	
	private void UpdateFuelGauge()
	{
		// Perform ratio to get the value asked --> if 50 / 100 --> 1/2 = 0.5
		// The problem is that the gauge always points down as pointing down returns 0...
		// So we make it Max - Min so the range increases to -75,75.
		// As the percentage decreases it automatically goes towards - value and is correct
		float ratio		= m_fuel / m_fuelMax;
		
		// for a range of -75 to 75, we need a value of 150 to project from the ratio for the percentage
		float gaugeMax	= m_fuelGaugeNeedleMax * 2; 
			
		// Now we just have the value to point 
		float newVal 	= gaugeMax * ratio;
		
		// Now we need to remove the max value in order to get the correct effect going
		float finalVal	= newVal - m_fuelGaugeNeedleMax;
		
		// Now we finally update the needle spline with the new value
		if(m_fuelGaugeNeedle)
		{
			Quaternion newPos		= new Quaternion(0, 0, finalVal, 100);
			newPos					= Quaternion.Lerp(m_fuelGaugeNeedle.transform.rotation, newPos, 100);
			m_fuelGaugeNeedle.transform.rotation = newPos;
		}
	}
	
	public void ActivateSpecial(Special a_special)
	{
		// Reset special to ensure that no two end of rage mode calls occur
		ResetSpecial();
		
		m_currentSpecial = a_special;
		
		switch(m_currentSpecial)
		{
			case Special.NO_DAMAGE:
			{
				// For the cop car prefab, switch activate and deactivate
				m_carModelOriginal.SetActive(false);
				m_carModelCop.SetActive(true);
				
				// Hook into player input so we can overwrite the model root to the car cop one
				PlayerInput pi	= GetComponent<PlayerInput>();
				pi.m_modelRoot	= m_carModelCop;
				
				// Make the zombies all move towards the player
				if(GameState.Instance)
				{
					GameState.Instance.ZombieOutbreak();
				}
				
				if(m_carModelCop)
				{
					// Trigger the siren and flashing lights
					m_carModelCop.GetComponent<CarCop>().PlayEffects();
				}
				break; 
			}
		}
	}
	
	public void ResetSpecial()
	{
		switch(m_currentSpecial)
		{
			case Special.NO_DAMAGE:
			{
				// For the cop car prefab, switch activate and deactivate
				m_carModelOriginal.SetActive(true);
				m_carModelCop.SetActive(false);
				
				// Hook into player input so we can overwrite the model root to the original
				PlayerInput pi	= GetComponent<PlayerInput>();
				pi.m_modelRoot	= m_carModelOriginal;
				
				// And onto GameState to make the zombies revert back to their tracks
				if(GameState.Instance)
				{
					GameState.Instance.ResetZombies();
				}
				
				break; 
			}
		}
		
		// Reset the member variables
		m_currentSpecial 			= Special.NONE;
		m_specialTimer				= 0f;
		m_triggerWearOffEffects		= true;
	}
	
	/// <summary>
	/// Process any timers used for time based powerups, etc
	/// </summary>
	void Update () 
	{
		if (PauseMenu.Instance && PauseMenu.Instance.IsPaused())
		{
			return;
		}
		
		if(m_currentSpecial != Special.NONE)
		{
			switch(m_currentSpecial)
			{
				case Special.NO_DAMAGE:
				{
					// Three seconds before expiry the siren stops, the outbreak ends and normal
					// music returns, once per special.
					if(m_specialTimer >= m_specialTimeMax - 3f && m_triggerWearOffEffects)
					{
						m_triggerWearOffEffects = false;
						
						if(m_carModelCop)
						{
							m_carModelCop.GetComponent<CarCop>().StopEffects();
						}
						
						if(GameState.Instance)
						{
							StartCoroutine(GameState.Instance.EndOutbreak());
						}
						
						if(SoundManager.Instance)
						{
							SoundManager.Instance.PlayBackgroundMusic(SoundManager.Instance.m_inGameMusic, 1f);
						}
					}
					
					break;
				}
				
				default:
				{
					break;
				}
			}
			
			m_specialTimer	+= Time.deltaTime;
			
			// At m_specialTimeMax (20 seconds) the special ends and the car model is restored.
			if(m_specialTimer >= m_specialTimeMax)
			{
				ResetSpecial();	
			}
		}
	}
}
