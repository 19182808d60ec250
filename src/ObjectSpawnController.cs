/*
 * A singleton that spawns objects onto path rows. Spawn takes a PathRow, marks it used, asks the
 * current RowObjects to spawn, then switches to a random compatible RowObjects for the next row.
 * SpawnObject creates a prefab at one of the row's path points and swaps in a random special when
 * one is pending for that index. A coroutine started in Start sets that pending flag after random
 * waits until the game ends. Spawned zombies or cars that match an active fuel mission target are
 * highlighted.
 */
using UnityEngine;
using System.Collections;

public class ObjectSpawnController : MonoBehaviour 
{
    public RowObjects[] m_rowObjects;

    private RowObjects m_currentRowObjects;

    public GameObject m_zombieObj;
    public GameObject[] m_specials;

    private int m_specialSpawnTime;
    public int m_specialSpawnTimeMin = 30;
    public int m_specialSpawnTimeMax = 90;
    private bool m_spawnSpecial;
    /// <summary>
    /// A value of -1 means no index is chosen, and SpawnObject resets it to -1 after placing a
    /// special.
    /// </summary>
    private int m_spawnSpecialIndexPos = -1;

    [HideInInspector]public PathRow m_currentPathRow;

    public static ObjectSpawnController Instance { get; set; }

    public bool IsSpawnSpecial()
    {
        return m_spawnSpecial;
    }

    public void SetSpawnSpecialIndexPos(int a_indexPos)
    {
        m_spawnSpecialIndexPos = a_indexPos;
    }

    public void Spawn(PathRow a_pathRow)
    {
        if (GameState.Instance && GameState.Instance.IsGameOver())
        {
            return;
        }

        m_currentPathRow = a_pathRow;

        m_currentPathRow.Use();

        ProcessCurrentRowObjects();
    }

	void Awake () 
	{
        if (Instance != null)
        {
            // Removes only this duplicate component and keeps the first instance as Instance.
            Destroy(this);
            return;
        }

        Instance = this;

        if (m_rowObjects.Length > 0)
        {
            // Integer Random.Range excludes its maximum, so every entry from 0 to Length - 1 can
            // be picked.
            m_currentRowObjects = m_rowObjects[Random.Range(0, m_rowObjects.Length)];
        }
	}

    void Start()
	{
        StartCoroutine(ProcessSpecials());
	}

    private void ProcessCurrentRowObjects ()
    {
        if (m_currentRowObjects)
        {
            m_currentRowObjects.Spawn();
            m_currentRowObjects = m_currentRowObjects.GetRandomCompatibleRowObjects();
        }
    }

    public void SpawnObject(GameObject a_obj, int a_indexPos)
    {
        Transform t_pathParent = m_currentPathRow.GetPathPoint(a_indexPos);
        GameObject t_tmpObj = a_obj;

        // The flag and index are cleared only when m_specials has entries, so with none configured
        // the flag stays set.
        if (m_spawnSpecial && m_spawnSpecialIndexPos == a_indexPos)
        {
            if (m_specials.Length > 0)
            {
                t_tmpObj = m_specials[Random.Range(0, m_specials.Length)];
                m_spawnSpecial = false;
                m_spawnSpecialIndexPos = -1;
            }
        }
        if (t_tmpObj && t_pathParent)
        {
            GameObject t_obj = Instantiate(t_tmpObj, t_pathParent.position, t_tmpObj.transform.rotation) as GameObject;
            if (m_currentPathRow.m_deleteFirstSpawned)
            {
                // When the row deletes its first spawn, the new object is expected to carry a
                // PathObject.
                t_obj.GetComponent<PathObject>().Kill();
            }
            t_obj.transform.parent = t_pathParent;

            if (GameState.Instance)
            {
                if (GameState.Instance.m_missionFuelZombie.IsActive() && t_obj.tag == "Zombie")
                {
                    // Created copies get a "(Clone)" suffix, so Contains still matches the target
                    // prefab's name.
                    if (t_obj.name.Contains(GameState.Instance.m_missionFuelZombie.GetTarget().name) && t_obj.GetComponent<PathObject>())
                    {
                        t_obj.GetComponent<PathObject>().Highlight();
                    }
                }
                else if (GameState.Instance.m_missionFuelCar.IsActive() && t_obj.tag == "Car")
                {
                    if (t_obj.name.Contains(GameState.Instance.m_missionFuelCar.GetTarget().name) && t_obj.GetComponent<PathObject>())
                    {
                        t_obj.GetComponent<PathObject>().Highlight();
                    }
                }
            }
        }
    }

    private IEnumerator ProcessSpecials()
    {
        // The integer Random.Range excludes its maximum, so the defaults give waits of 30 to 89
        // seconds.
        m_specialSpawnTime = Random.Range(m_specialSpawnTimeMin, m_specialSpawnTimeMax);
        // The loop ends once the game is over. If no GameState exists, the loop never runs and no
        // special is ever flagged.
        while (GameState.Instance && !GameState.Instance.IsGameOver())
        {
            yield return new WaitForSeconds(m_specialSpawnTime);

            m_spawnSpecial = true;
            m_specialSpawnTime = Random.Range(m_specialSpawnTimeMin, m_specialSpawnTimeMax);
        }
    }
}
