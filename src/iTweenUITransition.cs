/*
 * Moves this object with iTween between m_onScreenPos and its Start position; Show and Hide wait
 * while a move runs, then set a flag that the named completion callback clears.
 */
using System.Collections;
using AnimationOrTween;
using UnityEngine;

public class iTweenUITransition : MonoBehaviour
{
	private bool		m_transitioning 	= false;
	public Vector3		m_onScreenPos		= Vector3.zero;
	private Vector3		m_offScreenPos		= Vector3.zero;
	
	public bool IsTransitioning()
	{
		return m_transitioning;
	}
	
	private void Start()
	{
		// Whatever local position the object has at Start becomes the Hide target.
		m_offScreenPos		= transform.localPosition;
	}
	
	public IEnumerator Show()
	{
		while(m_transitioning == true)
		{
			yield return null;
		}
		
		m_transitioning 	= true;

		// iTween finds ShowFinished by name; renaming it leaves the flag set, and later calls then
		// wait forever.
		iTween.MoveTo(gameObject, iTween.Hash("name", "moveToOnScreen", "position", m_onScreenPos, "time", 1.5f, 
		"easetype", "easeOutBounce", "looptype", "none", "islocal", true, 
		"oncomplete", "ShowFinished", "oncompletetarget", gameObject));
		
		// Returns after starting the move, not after it ends.
		yield return null;
	}
	
	private void ShowFinished()
	{
		m_transitioning = false;
	}
	
	public IEnumerator Hide()
	{
		while(m_transitioning == true)
		{
			yield return null;
		}

		m_transitioning 	= true;
		
		iTween.MoveTo(gameObject, iTween.Hash("name", "moveToOffScreen", "position", m_offScreenPos, "time", 1.5f, 
		"easetype", "easeOutBounce", "looptype", "none", "islocal", true, 
		"oncomplete", "HideFinished", "oncompletetarget", gameObject));
		
		yield return null;
	}
	
	private void HideFinished()
	{
		m_transitioning = false;
	}
}
