/*
 * Debug shortcuts run each frame. When F12 and W, R, L or G go down in the same frame, they win
 * the fight, reset the save and quit, level the player up ten times, or set rank to 900, which
 * makes cSave.star 900/200+1=5.
 */
using UnityEngine;

public class cGM : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateGM();
	}
	
	void UpdateGM()
	{
		if (Input.GetKeyDown(KeyCode.F12) && Input.GetKeyDown(KeyCode.W))
		{
			ElfTown.ins.CallFightFinish(true);
		}
		if (Input.GetKeyDown(KeyCode.F12) && Input.GetKeyDown(KeyCode.R))
		{
			cSave.ins.Reset();
			Application.Quit();
		}
		if (Input.GetKeyDown(KeyCode.F12) && Input.GetKeyDown(KeyCode.L))
		{
			for(int i=0;i<10;i++)
				HeroManager.ins.player.LevelUP();
		}
		if (Input.GetKeyDown(KeyCode.F12) && Input.GetKeyDown(KeyCode.G))
		{
			cSave.ins.rank = 900;
		}
	}
}
