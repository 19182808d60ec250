/*
 * Base class for the mission UI panels: Show and Hide play the panel's iTweenUITransition in or
 * out when one is attached. Subclasses override both methods to add their own state.
 */
using UnityEngine;
using System.Collections;

public class Mission : MonoBehaviour 
{
	public virtual void Show()
	{
         if (GetComponent<iTweenUITransition>())
         {
			 StartCoroutine(GetComponent<iTweenUITransition>().Show());
         }
	}
	
	public virtual IEnumerator Hide()
	{
         if (GetComponent<iTweenUITransition>())
         {
         	StartCoroutine(GetComponent<iTweenUITransition>().Hide());
         }
         
		 // Hide yields a single frame without waiting for the transition to finish.
		 yield return null;
	}
}
