/*
 * A serializable plain class whose Spawn picks one of its RowObjects at random and spawns it. When
 * there are more than two rows, it rerolls until the pick differs from the last two recorded
 * picks.
 */
using UnityEngine;

[System.Serializable]
public class RowStructure {

	public RowObjects[] m_rowObjects = null;

	private int m_previousRowObjectsIndex = 0;
	/// <summary>
	/// Holds the last two picks in a ring, with -1 meaning empty; m_previousRowObjectsIndex is the
	/// next entry to overwrite.
	/// </summary>
	private int[] m_previousRowObjectsIndices = new int[] { -1, -1 };
	
	void Awake () {
		for(int i = 0; i < m_previousRowObjectsIndices.Length; i++){
			m_previousRowObjectsIndices[i] = -1;
		}
	}

	public void Spawn () {
		if(m_rowObjects.Length > 0) {
			bool doCheck = true;
			int randNum = Random.Range(0, m_rowObjects.Length);
			// The reroll and the recording apply only to three or more rows; for example, with
			// three rows and a history of 0 and 1, it rerolls until it draws 2.
			while(doCheck && m_rowObjects.Length > 2) {
				doCheck = false;
				for(int i = 0; i < m_previousRowObjectsIndices.Length; i++){
					if(m_previousRowObjectsIndices[i] != -1 && m_previousRowObjectsIndices[i] == randNum){
						doCheck = true;
					}
				}
				if(doCheck) {
					randNum = Random.Range(0, m_rowObjects.Length);	
				}
				else {
					m_previousRowObjectsIndices[m_previousRowObjectsIndex] = randNum;
					m_previousRowObjectsIndex ++;
					if(m_previousRowObjectsIndex >= m_previousRowObjectsIndices.Length) {
						m_previousRowObjectsIndex = 0;
					}
				}
			}
			m_rowObjects[randNum].Spawn();
		}
	}
}
