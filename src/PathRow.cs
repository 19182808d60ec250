using UnityEngine;
using System.Collections;

/// <summary>
/// One row of spawn points across the road; passing the spawn controller's trigger asks for objects
/// to be spawned into it.
/// </summary>
public class PathRow : MonoBehaviour 
{
	// This makes up the path system to spawn objects, triggers, etc along the way
	public Transform[]	m_pathPoints		= new Transform[6];
	
	// The first object to be spawned into the world - Need to track this so we can remove it after another object has spawned
	public bool m_deleteFirstSpawned		= false;
	
	// Increment this value per object spawn, as we only want 4 objects spawned per row, hence the spawn count max
	private int m_spawnCount				= 0;
	
	// If the POW thinks this is currently in use, mark it as in use
	// Use this flag to determine whether or not it should have its timer incremented
	private bool m_inUse					= false;
	
	/// <summary>
	/// At most 4 of the row's points are handed out before the row resets.
	/// </summary>
	private int m_spawnCountMax				= 4;
	
	// Once m_inUse == true, we start a timer for inUseTimerReset
	// Once this value has been reached, we perform a reset to make it available to be reused again
	private float m_inUseTimer				= 0f;
	private float m_inUseTimerReset			= 3f;
	
	// Called by script other than the system, in
	// this case the object spawn controllerz
	public void Use()
	{
		m_inUse 					= true;
	}
	
	void Awake()
	{
		// Give it a collider so it can trigger when the collider hit
		BoxCollider cloneCollider 	= gameObject.AddComponent<BoxCollider>();
		// Tall thin box so the row is hit whatever height the controller passes at.
		cloneCollider.size 			= new Vector3(1, 10, 1);
		cloneCollider.isTrigger 	= true;
		
		// Give it rigidbody so the trigger collider works
		Rigidbody cloneRigidbody 	= gameObject.AddComponent<Rigidbody>();	
		cloneRigidbody.useGravity 	= false;
		cloneRigidbody.isKinematic 	= true;
		
		// For every child in the rail, store it to the patherino variablerino and grab the renderer
		int amt = transform.GetChildCount();
		
		// Each child is a spawn point; more than six children overflows m_pathPoints, fewer leaves
		// null slots.
		for(int i = 0; i < amt; i++)
		{
			Transform child 				= transform.GetChild(i);
			m_pathPoints[i]	 				= child;
			if(child.renderer && child.renderer.enabled)
			{			
				child.renderer.enabled 		= false;
			}
			
			// Give it the pathpoint component
			child.gameObject.AddComponent<PathPoint>();
		}
		
		// Needs PathSystem's Awake to have run first, or Instance is null here.
		PathSystem.Instance.RegisterPathRow(this);
	}
	
	/// <summary>
	/// Reset this instance by setting the spawn count, in use timer,
	/// inUse and the delete first spawned flag to their defaults
	/// </summary>
	public void Reset()
	{
		m_spawnCount	= 0;
		m_inUseTimer	= 0;
		m_inUse 		= false;
		m_deleteFirstSpawned = false;
	}
	
	void Update()
	{
		if(m_inUse)
		{
			m_inUseTimer += Time.deltaTime;
			
			// If the time has gone past the in use timer, we reset it
			if(m_inUseTimer > m_inUseTimerReset)
			{	
				// Clears the spawn count as well, so a row can be filled again 3 seconds after
				// use.
				Reset();
			}
		}
	}
	
	/// <summary>
	/// Gets the path point.
	/// </summary>
	/// <returns>
	/// The path point.
	/// </returns>
	/// <param name='a_indexPos'>
	/// A_index position.
	/// </param>
	public Transform GetPathPoint(int a_indexPos)
	{
		// Negative indexes are not checked; an empty slot throws on GetComponent.
		if(a_indexPos < m_pathPoints.Length)
		{
			Transform child 	= m_pathPoints[a_indexPos];
			
			PathPoint pathPoint	= child.GetComponent<PathPoint>();
			
			// Unlike the parameterless overload, this ignores m_spawnCountMax and whether the
			// point is already used.
			pathPoint.Use();
			
			m_spawnCount ++;
		
			return pathPoint.transform;
		}
		
		return null;
	}
	
	// Another version of GetPathPoint, where we do not supply the
	// index and let the function handle settting up the indexPos
	public Transform GetPathPoint()
	{
		// If our spawn count has exceededd the allowed amount, we return null
		if(m_spawnCount >= m_spawnCountMax)
		{
			return null;
		}
		
		// Grab the children and filter if they are used already, if are not used
		// then we add it to the potential path points
		ArrayList potentialPathPoints 	= new ArrayList();
		int amt 						= m_pathPoints.Length;
		
		for(int i = 0; i < amt; i++)
		{
			Transform child 	= m_pathPoints[i];
			
			if(child)
			{
				PathPoint pathPoint	= child.GetComponent<PathPoint>();
				
				if(pathPoint && !pathPoint.IsUsed())
				{
					potentialPathPoints.Add(pathPoint);
				}	
			}
		}
		
		// Now we randomly pick which one to spawn on by generating a 
		// value from 0 to the number of potential points
		if(potentialPathPoints.Count > 0)
		{
			// Picks uniformly among free points only, so two spawns in a row never share a point
			// until its cooldown ends.
			int randIndex			= Random.Range(0, potentialPathPoints.Count);
			
			PathPoint target		= potentialPathPoints[randIndex] as PathPoint;
			target.Use();
			
			m_spawnCount ++;
			
			return target.transform;
		}
		
		return null;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// m_inUse is set only by Use, called from outside; while it is true the row does not spawn
		// again.
		if(other.transform.name.Contains("ObjectSpawnController") && ObjectSpawnController.Instance && !m_inUse)
		{
			ObjectSpawnController.Instance.Spawn(this);
		}
	}
}
