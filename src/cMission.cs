/*
 * Runs a fight's spawning. Start collects the cSpawn children and clears them. CallStart fills a
 * random subset of them with enemy prefabs scaled by rank, places the player at a random spawn and
 * starts the environment track. CallEnd empties every spawn and removes the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class cMission : MonoBehaviour 
{
	public static cMission ins;
	
	cSpawn[] spawns;
	cSpawnPlayer spawnPlayer;

	void Awake()
	{
		ins = this;
	}

	void Start () 
	{
		spawns = gameObject.GetComponentsInChildren<cSpawn>();
		spawnPlayer = gameObject.GetComponent<cSpawnPlayer>();
		
		// Every fight starts from empty spawn lists.
		CallEnd();
	}
	
	public void CallEnd()
	{
		foreach(cSpawn s in spawns)
		{
			s.Remove();
			s.spawns.Clear();
		}
		
		spawnPlayer.Remove();
	}
	
	public void CallStart(int rank, int playerIndex)
	{
		SpawnEnemy(rank);
		
		spawnPlayer.Spawn(spawns[Random.Range(0,spawns.Length)].transform.position,playerIndex);

		cMusic.PlayEnvironment();
	}

	void SpawnEnemy(int rank)
	{
		// b is the fractional part of rank/200; rank 300 gives 1.5-1=0.5, and it scales both how
		// many spawns fill and how many enemies each gets.
		float b = rank/200f - rank/200;

		// Integer division: rank 450 gives lowerStar 350/200+1=2 and upperStar 3, while rank 50
		// gives (-50)/200=0, so both stars are 1.
		int lowerStar = Mathf.Max((rank-100)/200+1,1);
		int upperStar = rank/200+1;

		// Since b<1, the int cast of Range(b,2b) is 0 or 1, so half or 70% of the spawns are used;
		// with 10 spawns and b=0.75, a roughly 2-in-3 chance gives 7, otherwise 5.
		int count = (int)(spawns.Length * (0.5f + 0.2f * (int)Random.Range(b, b*2f)));
		int gamePoint = 0;

		
		foreach(cSpawn s in spawns)
		{
			s.renderer.enabled = false;
		}

		int[] picks = cHelper.MathPickOut(spawns.Length,count);
		
		foreach(int index in picks)
		{
			spawns[index].renderer.enabled = true;

			// With b=0.5, lowerCount is 2 plus 2..9 and upperCount is 0 or 1; at b=0 it is always
			// 2 lower and 0 upper enemies.
			int lowerCount = 2+(int)Random.Range(b * 5f, b * 18f);
			int upperCount = (int)Random.Range(b * 1f, b * 3f);

			gamePoint += lowerCount * cHelper.KillPoint(lowerStar);
			gamePoint += upperCount * cHelper.KillPoint(upperStar);

			// Each picked spawn repeats one lower-star prefab and one upper-star prefab for all
			// its enemies.
			GameObject lower = cHelper.PickHeroByStar(lowerStar);
			GameObject upper = cHelper.PickHeroByStar(upperStar);
			
			for(int j=0;j<lowerCount;j++) spawns[index].spawns.Add(lower);
			for(int j=0;j<upperCount;j++) spawns[index].spawns.Add(upper);
		}

		// The target handed to ElfTown is 20–36% of the total kill value of every queued enemy.
		gamePoint = (int)(gamePoint * Random.Range(0.2f, 0.36f));
		ElfTown.ins.CallGamePointInit(gamePoint);
	}
}
