using UnityEngine;
using System.Collections;

/// <summary>
/// On the cop car model: the siren (the AudioSource on this object) and the flashing lights.
/// </summary>
public class CarCop : MonoBehaviour
{
	public GameObject[] m_lights	= null;

	// Seconds each light stays on before the next one takes over
	public float m_flashInterval	= 0.25f;

	public void PlayEffects()
	{
		if(audio)
		{
			audio.loop = true;
			audio.Play();
		}

		StopAllCoroutines();
		StartCoroutine(FlashLights());
	}

	public void StopEffects()
	{
		StopAllCoroutines();
		SetLights(-1);

		if(audio)
		{
			audio.Stop();
		}
	}

	IEnumerator FlashLights()
	{
		int step = 0;
		while(true)
		{
			SetLights(step);
			step++;
			yield return new WaitForSeconds(m_flashInterval);
		}
	}

	/// <summary>
	/// Turns on the light whose turn it is at a_step and the others off; a single light goes on
	/// and off in turn. A negative step turns them all off.
	/// </summary>
	void SetLights(int a_step)
	{
		if(m_lights == null || m_lights.Length == 0)
		{
			return;
		}

		for(int i = 0; i < m_lights.Length; i++)
		{
			if(!m_lights[i])
			{
				continue;
			}

			bool on;
			if(a_step < 0)
			{
				on = false;
			}
			else if(m_lights.Length == 1)
			{
				on = a_step % 2 == 0;
			}
			else
			{
				on = a_step % m_lights.Length == i;
			}
			m_lights[i].SetActive(on);
		}
	}
}
