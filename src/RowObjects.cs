/*
 * Describes one row of six spawn slots and spawns its contents. Spawn goes through positions 0 to
 * 5 in order, and each slot produces at most one SpawnObject call with its index. A filled slot
 * spawns its object, or the pick of its PathObjectPicker when the object is tagged ObjectPicker.
 * An empty slot may spawn a zombie by chance through GetRandomChanceZombie. When
 * ObjectSpawnController asks for a special spawn, one random slot index is reported with
 * SetSpawnSpecialIndexPos before that slot spawns. m_compatibleRowObjects is the pool from which
 * GetRandomCompatibleRowObjects draws.
 */
using UnityEngine;

public class RowObjects : MonoBehaviour {

	public GameObject m_objForPos0 = null;
	public GameObject m_objForPos1 = null;
	public GameObject m_objForPos2 = null;
	public GameObject m_objForPos3 = null;
	public GameObject m_objForPos4 = null;
	public GameObject m_objForPos5 = null;
	
	/// <summary>
	/// With an empty array, GetRandomCompatibleRowObjects returns null.
	/// </summary>
	public RowObjects[] m_compatibleRowObjects = null;

	public void Spawn () {
		if(!ObjectSpawnController.Instance) {
			return;
		}

		bool isSpawnSpecial = ObjectSpawnController.Instance.IsSpawnSpecial();
		// The value -1 matches no slot, so a non-special row never calls SetSpawnSpecialIndexPos.
		int specialIndex = -1;
		if(isSpawnSpecial) {
			// The integer Random.Range excludes its upper bound, giving 0 to 5, so exactly one of
			// the six slots is marked.
			specialIndex = Random.Range(0, 6);
		}
		
		GameObject spawnObj = null;
		int indexPos = 0;
		//pos 0
		if(specialIndex == indexPos) {
			// The index is reported before this slot's SpawnObject call, so the controller has it
			// when the object is spawned.
			ObjectSpawnController.Instance.SetSpawnSpecialIndexPos(indexPos);
		}
		if(m_objForPos0){
			spawnObj = m_objForPos0;
			// A picker-tagged object is not spawned itself; its PathObjectPicker chooses the
			// object, and a null choice leaves the slot empty.
			if(m_objForPos0.tag == "ObjectPicker") {
				spawnObj = m_objForPos0.GetComponent<PathObjectPicker>().PickObjectToSpawn();
			}
			if(spawnObj) {
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		else {
			// A slot with no assigned object becomes a chance zombie slot.
			spawnObj = GetRandomChanceZombie();
			if(spawnObj){
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		// The index advances after each slot; positions 1 to 5 repeat the same steps with their
		// own fields.
		indexPos++;
		
		//pos 1
		if(specialIndex == indexPos) {
			ObjectSpawnController.Instance.SetSpawnSpecialIndexPos(indexPos);
		}
		if(m_objForPos1) {
			spawnObj = m_objForPos1;
			if(m_objForPos1.tag == "ObjectPicker") {
				spawnObj = m_objForPos1.GetComponent<PathObjectPicker>().PickObjectToSpawn();
			}
			if(spawnObj) {
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		else {
			spawnObj = GetRandomChanceZombie();
			if(spawnObj){
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		indexPos++;
		
		
		//pos 2
		if(specialIndex == indexPos) {
			ObjectSpawnController.Instance.SetSpawnSpecialIndexPos(indexPos);
		}
		if(m_objForPos2) {
			spawnObj = m_objForPos2;
			if(m_objForPos2.tag == "ObjectPicker") {
				spawnObj = m_objForPos2.GetComponent<PathObjectPicker>().PickObjectToSpawn();
			}
			if(spawnObj) {
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		else {
			spawnObj = GetRandomChanceZombie();
			if(spawnObj){
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		indexPos++;

		//pos 3
		if(specialIndex == indexPos) {
			ObjectSpawnController.Instance.SetSpawnSpecialIndexPos(indexPos);
		}
		if(m_objForPos3) {
			spawnObj = m_objForPos3;
			if(m_objForPos3.tag == "ObjectPicker") {
				spawnObj = m_objForPos3.GetComponent<PathObjectPicker>().PickObjectToSpawn();
			}
			if(spawnObj) {
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		else {
			spawnObj = GetRandomChanceZombie();
			if(spawnObj){
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		indexPos++;
		
		
		
		//pos 4
		if(specialIndex == indexPos) {
			ObjectSpawnController.Instance.SetSpawnSpecialIndexPos(indexPos);
		}
		if(m_objForPos4) {
			spawnObj = m_objForPos4;
			if(m_objForPos4.tag == "ObjectPicker") {
				spawnObj = m_objForPos4.GetComponent<PathObjectPicker>().PickObjectToSpawn();
			}
			if(spawnObj) {
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		else {
			spawnObj = GetRandomChanceZombie();
			if(spawnObj){
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		indexPos++;
		
		
		
		//pos 5
		if(specialIndex == indexPos) {
			ObjectSpawnController.Instance.SetSpawnSpecialIndexPos(indexPos);
		}
		if(m_objForPos5) {
			spawnObj = m_objForPos5;
			if(m_objForPos5.tag == "ObjectPicker") {
				spawnObj = m_objForPos5.GetComponent<PathObjectPicker>().PickObjectToSpawn();
			}
			if(spawnObj) {
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
		else {
			spawnObj = GetRandomChanceZombie();
			if(spawnObj){
				ObjectSpawnController.Instance.SpawnObject(spawnObj, indexPos);
			}
		}
	}
	
	public RowObjects GetRandomCompatibleRowObjects () {
		if(m_compatibleRowObjects.Length > 0) {
			// Each compatible row has an equal chance of being picked.
			return m_compatibleRowObjects[Random.Range(0, m_compatibleRowObjects.Length)];
		}
		return null;
	}

	public GameObject GetRandomChanceZombie () {
		if(GameState.Instance){
			// The roll is an integer from 0 to 100, and a zombie spawns only when the roll is at
			// most m_spawnZombiePercentage. For example, 30 passes on 31 of 101 rolls (about 30.7
			// percent), 100 always passes, and 0 passes only on a roll of 0. Without a GameState,
			// this check is skipped.
			int randNum = Random.Range(0, 101);
			if(GameState.Instance.m_spawnZombiePercentage < randNum) {
				return null;
			}
		}

		// A zombie is returned only when the controller's zombie object is picker-tagged;
		// otherwise the slot stays empty.
		if(ObjectSpawnController.Instance && ObjectSpawnController.Instance.m_zombieObj && ObjectSpawnController.Instance.m_zombieObj.tag == "ObjectPicker") {
			return ObjectSpawnController.Instance.m_zombieObj.GetComponent<PathObjectPicker>().PickObjectToSpawn();
		}

		return null;
	}
}
