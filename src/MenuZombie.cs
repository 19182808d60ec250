/*
 * Drives a menu zombie. It picks a random skin texture on Awake and again on every Reset. When a
 * collider tagged "Car" enters its trigger, it spawns blood effects, plays a hit sound and
 * deactivates itself until Reset reactivates it.
 */
using UnityEngine;

public class MenuZombie : MonoBehaviour 
{
	public GameObject	m_bloodPFX;
	public GameObject	m_bloodPuddlePFX;
	public Texture2D[]	m_skins;
	public Renderer		m_modelRenderer;
	
	void Awake()
	{
		ChangeTextures();
	}
	
	void ChangeTextures()
	{
		if (m_skins.Length > 0 && m_modelRenderer)
		{
			// The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
			// can be chosen.
			m_modelRenderer.material.SetTexture("_MainTex", m_skins[Random.Range(0, m_skins.Length)]);
		}
	}
	
	void OnTriggerEnter(Collider a_obj)
	{
		if (a_obj.tag == "Car")
		{
			// Both prefabs must be assigned for any effect to spawn, but the sound and the Kill
			// still happen without them.
			if (m_bloodPFX != null && m_bloodPuddlePFX != null)
			{
				Quaternion rot = m_bloodPFX.transform.rotation;
				rot.SetLookRotation(Camera.main.transform.position);
				
				Instantiate(m_bloodPFX, transform.position, rot); 
				
				GameObject blood = Instantiate(m_bloodPFX, transform.position, rot) as GameObject;
				blood.transform.Rotate(new Vector3(1, 0, 0), -90.0f);
				Vector3 a_pos = blood.transform.position;
				a_pos.x += 0.5f;
				a_pos.y += 0.2f;
				blood.transform.position = a_pos;
				
				Instantiate(m_bloodPuddlePFX, transform.position, m_bloodPuddlePFX.transform.rotation); 
			}
			
			if (SoundManager.Instance)
			{
				SoundManager.Instance.PlayZombieHitClipAtPoint(SoundManager.Instance.ZombieHit, gameObject.transform.position, 0.75f, 1.2f);
			}
			
			Kill();
		}
	}
	
	void Kill()
	{
		gameObject.SetActive(false);
	}
	
	public void Reset()
	{
		gameObject.SetActive(true);
		ChangeTextures();
	}
}
