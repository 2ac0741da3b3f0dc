/*
 * Instantiates the hero prefab at an index of ElfTown's list, marks it as the saved player, gives
 * it a random facing and snaps it to the floor. Remove destroys the last one spawned. An
 * out-of-range index is ignored.
 */
using UnityEngine;

public class cSpawnPlayer : MonoBehaviour {


	GameObject player;

	public void Spawn(Vector3 position, int index){

		//is null?
		if(index<0||index>=ElfTown.ins.heros.Length) return;

		//spawn
		player = Instantiate(ElfTown.ins.heros[index].gameObject,position,Quaternion.Euler(0,Random.Range(0,360),0)) as GameObject;
		HeroAttr attr = player.GetComponent<HeroAttr>();
		attr.isPlayer = true;
		attr.needSave = true;

		//rotation
		player.transform.Rotate(new Vector3(0,Random.Range(0,360),0));
		cHelper.SnapToFloor(player);
	}

	public void Remove () {
		if(player) Destroy(player);
	}
}
