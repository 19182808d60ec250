/*
 * Fades a logo in, holds it, optionally fades it out, then asks ConstantObj to load the configured
 * scene. Awake sets the starting alpha and phase flag, and the coroutine started in Start advances
 * the fade once per frame.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	public UITexture m_logo;
	private bool m_fade = false;
	public float m_fadeSpeed = 1.0f;
	public float m_delayFadeBy = 2.0f;
	public float m_fadeInDelayBy = 1.0f;
	public bool m_startFaded = true;
	public bool m_fadeOut = true;
	public string m_sceneToLoad = string.Empty;

	/// <summary>
	/// Starting opaque sets m_fade to true, which skips the fade-in phase.
	/// </summary>
	void Awake () {
		if(m_startFaded)
		{
			m_logo.color = new Color(m_logo.color.r, m_logo.color.g, m_logo.color.b, 0.0f);
			m_fade = false;
		}
		else
		{
			m_logo.color = new Color(m_logo.color.r, m_logo.color.g, m_logo.color.b, 1.0f);
			m_fade = true;
		}
	}

	void Start()
	{
		StartCoroutine(ProcessSplash());
	}

	IEnumerator ProcessSplash()
	{
		yield return new WaitForSeconds(m_fadeInDelayBy);

		while(true)
		{
			if(m_logo)
			{
				Color tempColor = m_logo.color;
				
				if(m_fade == false)
				{
					// Alpha rises by m_fadeSpeed per second; for example, a speed of 0.5 takes
					// about two seconds to go from 0 to 1.
					tempColor.a = tempColor.a + m_fadeSpeed * Time.deltaTime;
					if(tempColor.a > 1)
					{
						tempColor.a = 1;
						m_fade =  true;
						
						// The hold happens before the clamped alpha is written back below.
						yield return new WaitForSeconds(m_delayFadeBy);
					}
				}
				else if(m_fadeOut == true)
				{
					tempColor.a = tempColor.a - m_fadeSpeed * Time.deltaTime;
					
					if(tempColor.a < 0)
					{
						tempColor.a = 0;
						m_fade = false;
						
						if(ConstantObj.Instance)
						{
							ConstantObj.Instance.LoadScene(m_sceneToLoad);
						}
					}
				}
				else
				{
					if(ConstantObj.Instance)
					{
						ConstantObj.Instance.LoadScene(m_sceneToLoad);
					}
				}
				
				m_logo.color = tempColor;
			}

			yield return null;
		}
	}
}
