using UnityEngine;

public class PathPoint : MonoBehaviour 
{
	private bool m_isUsed				= false;
	private float m_usedTimer			= 0f;
	private float m_resetTimer			= 2f;
	
	// Getter	
	public bool IsUsed()
	{
		return m_isUsed;
	}
	
	/// <summary>
	/// Marks the point taken and restarts its cooldown.
	/// </summary>
	public void Use()
	{
		m_isUsed			= true;
		m_usedTimer			= 0;
	}
	
	// Handle the timing so the system knows when this is no longer in use,
	// then reset it so this can be used again
	void Update()
	{
		if(m_isUsed)
		{
			m_usedTimer += Time.deltaTime;
			
			// After m_resetTimer seconds (2) the point is free for spawning again.
			if(m_usedTimer > m_resetTimer)
			{
				m_usedTimer 	= 0f;
				m_isUsed		= false;
			}
		}
	}
}
