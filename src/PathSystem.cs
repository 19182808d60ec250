using UnityEngine;
using System.Collections;

public class PathSystem : MonoBehaviour 
{
	// The main components of this system - Road that exists in 3D space
	public GameObject m_road			= null;
	
	// The axises we rotate on
	public Vector3 m_rotationAxis		= new Vector3(0, 1, 0);
	public Vector3 m_roadRotationAxis	= new Vector3(0, 0, 1);
	
	// Rotation speed of the road
	public float m_speed				= 25f;
	
	// Stores the actual path objects that we spawn along, get all the rows of the pathway so we can spawn objects
	private ArrayList m_path			= new ArrayList();
	
	public static PathSystem Instance { get; set; }
	
	// Make sure this is a singleton
	void Awake () 
	{
		if(Instance != null)
		{
			// Removes only this component, leaving the GameObject in the scene.
			Destroy(this);
			return;
		}
		
		Instance = this;
	}
	
	public void RegisterPathRow(PathRow a_pathRow)
	{
		// Rows registering on a duplicate are ignored.
		if (Instance != this) return; 
		// Store the path row so we can spawn an object into it
		m_path.Add(a_pathRow);
	}
	
	// Every frame rotate the road so it looks like the car is moving
	void Update () 
	{
		if (Instance != this) return; 
		
		if (PauseMenu.Instance && PauseMenu.Instance.IsPaused())
		{
			return;
		}
		
		transform.Rotate(m_rotationAxis, m_speed * Time.deltaTime);
		
		if(m_road)
		{
			// The road spins 1.5 times faster than the system's own rotation, e.g. 37.5 degrees a
			// second at the default speed of 25.
			m_road.transform.Rotate(m_roadRotationAxis, m_speed * 1.5f * Time.deltaTime);
		}
	}
}
