/*
 * Fills an area with spawned heroes as the camera approaches and clears it when the camera moves
 * away. When the area is empty and the camera is within addCameraRange, Spawn hides this marker's
 * renderer and queues the spawn prefabs. After that, each frame instantiates one queued prefab at
 * a random free spot. Moving beyond removeCameraRange destroys the spawned heroes, shows the
 * marker again and empties the queue, which lets the area spawn again later.
 */
using UnityEngine;
using System.Collections.Generic;

public class cSpawn : MonoBehaviour {
	public float addCameraRange = 10f;
	public float removeCameraRange = 50f;
	public float spawnRange = 3;
	public float heroMinDis = 0.1f;

	[HideInInspector]
	public List<GameObject> spawns = new List<GameObject>();
	List<GameObject> heros = new List<GameObject>();
	List<GameObject> delaySpawns = new List<GameObject>();

	void Start () {}
	void Update () {
		float cameraDisToMe = Vector3.Distance(Camera.main.transform.position,transform.position);
		// While anything is queued or alive, no new wave starts.
		if(heros.Count + delaySpawns.Count==0){
			if(cameraDisToMe<addCameraRange){
				Spawn();
			}
		} else {
			if(cameraDisToMe>removeCameraRange){
				Remove();
			} else {
				UpdateDelaySpawn();
			}
		}
	}
	void Spawn(){

		renderer.enabled = false;
		delaySpawns.Clear();

		foreach(GameObject spawn in spawns){
			delaySpawns.Add(spawn);
		}
	}
	void UpdateDelaySpawn(){
		if(delaySpawns.Count==0)
		{
			return ;
		}

		GameObject hero = Instantiate(delaySpawns[0],RandomPos(),Quaternion.Euler(0,Random.Range(0,360),0)) as GameObject;
		hero.transform.Rotate(new Vector3(0,Random.Range(0,360),0));
		hero.transform.parent = transform;
		cHelper.SnapToFloor(hero);
		heros.Add(hero);
		delaySpawns.Remove(delaySpawns[0]);
	}
	//auto random
	Vector3 RandomPos(){
		Vector3 newPos = transform.position;//avoid find, set a default pos
		// Points come from a square, so corners fail the circle test: with spawnRange 3, the point
		// (2.5, 2.5) is 3.54 away and is rejected. After 150 failures, the last point tried is
		// used.
		for(int i=0;i<150;i++){
			float x = Random.Range(-spawnRange,spawnRange);
			float z = Random.Range(-spawnRange,spawnRange);
			newPos = transform.position+new Vector3(x,0,z);
			//check area
			if(CheckArea(newPos)) break;
		}
		return newPos;
	}

	bool CheckArea(Vector3 pos){
		//1, in range?
		if(Vector3.Distance(pos,transform.position)>spawnRange) return false;
		//2,  not near other hero?
		foreach (GameObject hero in heros) {
			if(Vector3.Distance(hero.transform.position,pos)<heroMinDis)
			{
				return false;
			}
		}
		return true;
	}
	public void Remove(){
		renderer.enabled = true;
		foreach(GameObject hero in heros){
			if(hero) Destroy(hero);
		}
		heros.Clear();
		delaySpawns.Clear();
	}

}
