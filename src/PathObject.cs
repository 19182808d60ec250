/*
 * Drives a single road object (car, zombie, fuel pickup or no-damage special) and reacts to the
 * player by the object's tag. Awake gives the object a kinematic rigidbody and picks a random skin
 * and animation. Start arms a delayed flag that lets the spawn controller's trigger despawn it.
 * The first player contact sets m_hit; for cars and zombies it also starts Hit, which plays
 * effects and calls Kill. Kill sets m_destroyed, which stops the velocity clamp loop, and destroys
 * the object after m_deleteObjectDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class PathObject : MonoBehaviour 
{
	/// <summary>
	/// Stays false for m_canBeDestroyedDelay seconds after Start, so the spawn controller's trigger
	/// cannot remove the object as soon as it appears.
	/// </summary>
	private bool m_canBeDestroyed 			= false;
	
	public Texture2D[] m_skins 				= null;
	public float m_fuelIncVal 				= 5f;
	public Animation m_animationObj			= null;
	
	public Renderer m_modelRenderer			= null;
	public Material m_materialSwitch		= null;
	private Material m_materialOriginal		= null;
	public bool m_materialChanged			= false;
	
	private float m_canBeDestroyedDelay		= 2.5f;
	/// <summary>
	/// Speed limit that ProcessRigidbody applies once a car has become a physics body.
	/// </summary>
	private float m_velocityCap 			= 5f;
	/// <summary>
	/// Set on the first player contact so each object reacts to the player only once.
	/// </summary>
	private bool m_hit						= false;
	/// <summary>
	/// Set by Kill; it ends the ProcessRigidbody loop.
	/// </summary>
	private bool m_destroyed				= false;
	
	public bool m_pulseEnabled				= false;
	public string m_loopPulse				= "loop";
	
	public Vector3 m_pulseSize				= Vector3.zero;
	
	public float m_deleteObjectDelay		= 0f;
	
	void Awake()
	{
		// Unity only reports trigger contacts when one side has a rigidbody. Making it kinematic
		// and gravity-free keeps the object moving with its transform instead of falling.
		Rigidbody cloneRigidbody 	= gameObject.AddComponent<Rigidbody>();
		cloneRigidbody.useGravity 	= false;
		cloneRigidbody.isKinematic 	= true;
		
		ChangeTextures();
		
		ChangeAnimation();
	}
	 
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(CheckIfCanBeDestroyed());
		
		if(m_pulseEnabled)
		{
			iTween.PunchScale(gameObject, iTween.Hash("name", "pulse" + name, "amount", m_pulseSize, "time", 0.5f, "easetype", "easeOutBounce", "looptype", m_loopPulse));
		}
	}
	
	private IEnumerator ProcessRigidbody()
	{
		while(!m_destroyed)
		{
			if(this.rigidbody)
			{
				// Example: a velocity of (6, 8, 0) has magnitude 10, above the cap of 5, so it is
				// rescaled to (3, 4, 0) and keeps its direction.
				if(this.rigidbody.velocity.magnitude > m_velocityCap)
				{
					this.rigidbody.velocity = this.rigidbody.velocity.normalized * m_velocityCap;
				}
			}
			
			// Waits one frame between checks.
			yield return null;
		}
	}
	
	private IEnumerator CheckIfCanBeDestroyed()
	{
		yield return new WaitForSeconds(m_canBeDestroyedDelay);
		
		m_canBeDestroyed = true;
	}
	
	void OnTriggerEnter(Collider a_obj)
	{
		if(a_obj.transform.name.Contains("ObjectSpawnController") && m_canBeDestroyed)
		{
			Kill();
		}
		else if(a_obj.transform.name == "Player")
		{
			if(gameObject.tag == "Car" && m_hit == false)
			{
				if(Player.Instance)
				{
					// Has no effect while the player's no-damage special is active, because
					// DecLife returns early.
					Player.Instance.DecLife();
				}
				
				if(FXController.Instance)
				{
					FXController.Instance.PlayEffect(FXController.Effects.CAR_NUDGE, a_obj.transform.position, a_obj.transform.rotation);
				}
				
				if(m_hit == false)
				{
					StartCoroutine(Hit());
				}
				
				if(GameState.Instance && GameState.Instance.m_missionFuelCar)
				{
					GameState.Instance.m_missionFuelCar.CheckZombieIsTarget(gameObject);
				}
				
				if(SoundManager.Instance)
				{
					SoundManager.Instance.PlayCarHitClipAtPoint(SoundManager.Instance.CarHit, gameObject.transform.position, 0.9f, 1.1f);
				}
				
				m_hit = true;
			}
			else if(gameObject.tag == "Zombie" && m_hit == false)
			{
				if(m_hit == false)
				{
					StartCoroutine(Hit());
				}
				
				if(GameState.Instance)
				{
					GameState.Instance.IncZombieHitCount();	
					
					if(GameState.Instance.m_missionFuelZombie)
					{
						GameState.Instance.m_missionFuelZombie.CheckZombieIsTarget(gameObject);	
					}
				}
				
				if(SoundManager.Instance)
				{
					SoundManager.Instance.PlayZombieHitClipAtPoint(SoundManager.Instance.ZombieHit, gameObject.transform.position, 0.75f, 1.2f);
				}
				
				m_hit = true;
			}
			else if(gameObject.tag == "Fuel" && m_hit == false)
			{
				if(Player.Instance)
				{
					Player.Instance.IncFuel(m_fuelIncVal);
				}
				
				// Fuel and no-damage pickups are removed straight away, with no Hit sequence.
				Kill();
				
				m_hit = true;
			}
			else if(gameObject.tag == "Special-NoDamage" && m_hit == false)
			{
				if(Player.Instance)
				{
					Player.Instance.ActivateSpecial(Player.Special.NO_DAMAGE);
				}
				
				Kill();
				
				m_hit = true;
			}
		}
	}
	
	public void Kill()
	{
		m_destroyed = true;
		StartCoroutine(DeleteObject());
	}
	
	private IEnumerator DeleteObject()
	{
		yield return new WaitForSeconds(m_deleteObjectDelay);
		Destroy(gameObject);
	}
	
	private IEnumerator Hit()
	{
		if(gameObject.tag == "Car")
		{
			if(!rigidbody)
			{
				gameObject.AddComponent<Rigidbody>();
			}
			
			// Detaches the car and turns it into a solid, gravity-affected body so the contact can
			// knock it away physically.
			transform.parent 						= null;
			collider.isTrigger 						= false;
			rigidbody.useGravity 					= true;
			rigidbody.isKinematic 					= false;
			rigidbody.mass							= 3f;
			
			// Clamps the car's speed every frame until Kill sets m_destroyed.
			StartCoroutine(ProcessRigidbody());
			
			// The explosion effect and sound fire 1.5 seconds after the hit. Kill then starts the
			// m_deleteObjectDelay countdown.
			yield return new WaitForSeconds(1.5f);
			
			if(FXController.Instance)
			{
				FXController.Instance.PlayEffect(FXController.Effects.CAR_EXPLOSION, transform.position, transform.rotation);
			}
			
			if(SoundManager.Instance)
			{
				SoundManager.Instance.PlayCarExplodeClipAtPoint(SoundManager.Instance.CarExplode, gameObject.transform.position, 0.85f, 1.15f);
			}
		}
		else if(gameObject.tag == "Zombie")
		{
			if(FXController.Instance && PathSystem.Instance)
			{	
				// The blood pool is offset slightly and parented to the road, so it turns with the
				// rotating road and outlives this object.
				GameObject pfx = FXController.Instance.PlayEffect(FXController.Effects.BLOOD_POOL, new Vector3(transform.position.x+0.1f, transform.position.y+0.2f, transform.position.z), transform.rotation);
				
				if(pfx)
				{
					pfx.transform.parent = PathSystem.Instance.m_road.transform;
				}
			}
			
			if(FXController.Instance)
			{
				FXController.Instance.PlayEffect(FXController.Effects.BLOOD_EXPLOSION, transform.position, transform.rotation);
			}
		}
		
		Kill();
		
		yield return null;
	}
	
	private void ChangeTextures()
	{
		if(m_skins.Length > 0 && m_modelRenderer)
		{
			// Integer Random.Range excludes the upper bound, so any index from 0 to Length - 1 can
			// be picked.
			m_modelRenderer.material.SetTexture("_MainTex", m_skins[Random.Range(0, m_skins.Length)]);
		}
	}
	
	private void ChangeAnimation()
	{
		if(m_animationObj)
		{	
			// Yields 0, 1 or 2, one value per animation clip below.
			int choice = Random.Range(0, 3);
			
			switch(choice)
			{
				case 0:
				{
					m_animationObj.Play("Zombie_Run01");
					break;
				}
				case 1:
				{
					m_animationObj.Play("Zombie_Walk01");
					break;
				}
				case 2:
				{
					m_animationObj.Play("Zombie_Walk02");
					break;
				}
			}
		}
	}
	
	public void Highlight()
	{
		// If the model renderer and switch material aren't null, we change it
		if(m_modelRenderer && m_materialSwitch)
		{
			// Copy the original
			m_materialOriginal	= m_modelRenderer.material;
			
			// Give the renderer the switch material
			m_modelRenderer.material = m_materialSwitch;
			
			// Set the flag to true to mark it changed
			m_materialChanged = true;
		}
	}
	
	public void ResetMaterial()
	{
		// If we've changed the material, the model renderer and the original material aren't null, we reset it
		if(m_materialChanged && m_modelRenderer && m_materialOriginal)
		{
			m_modelRenderer.material = m_materialOriginal;
			
			// Set the flag to false, so we know we've reset it
			m_materialChanged = false;
		}
	}
}
