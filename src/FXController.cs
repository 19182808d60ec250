/*
 * Keeps one scene-wide instance that spawns effect prefabs: PlayEffect instantiates the prefab
 * field matching the Effects value at the given position and rotation.
 */
using UnityEngine;

public class FXController : MonoBehaviour 
{
	public GameObject m_carExplosion;
	public GameObject m_bloodExplosion;
	public GameObject m_carNudge;
	public GameObject m_bloodPool;
	
	public enum Effects
	{
		CAR_EXPLOSION,
		BLOOD_EXPLOSION,
	    CAR_NUDGE,
        BLOOD_POOL
	};

	public static FXController Instance 
	{
		get;
		set;
	}
	
	void Awake()
	{
		if(Instance != null)
		{
			GameObject.Destroy(this);
			return;
		}
		
		Instance = this;
	}
	
	/// <summary>
	/// Returns the new clone, or null when called on a non-registered instance or for a value with
	/// no case.
	/// </summary>
	public GameObject PlayEffect(Effects a_effect, Vector3 a_pos, Quaternion a_rot)
	{
		if(Instance != this)
		{
			return null;
		}
		
		switch(a_effect)
		{
		case Effects.CAR_EXPLOSION:
			
			return Instantiate(m_carExplosion, a_pos, a_rot) as GameObject;
			
		case Effects.BLOOD_EXPLOSION:
			
			return Instantiate(m_bloodExplosion, a_pos, a_rot) as GameObject;
			
		case Effects.CAR_NUDGE:
			
			return Instantiate(m_carNudge, a_pos, a_rot) as GameObject;

        case Effects.BLOOD_POOL:

            return Instantiate(m_bloodPool, a_pos, a_rot) as GameObject;
		}

		return null;
	}
}
