/*
 * Returns a uniformly random entry of m_objectsToPickFrom, or null when the array is empty.
 */
using UnityEngine;

public class PathObjectPicker : MonoBehaviour 
{
	public GameObject[] m_objectsToPickFrom;
	
	public GameObject PickObjectToSpawn()
	{
		if(m_objectsToPickFrom.Length > 0)
		{
			int chance			= Random.Range(0, m_objectsToPickFrom.Length);
			
			return m_objectsToPickFrom[chance];
		}
		
		return null;
	}
}
