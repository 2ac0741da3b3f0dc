/*
 * Runs the game's level-select and fight screens as one singleton. Start files every hero prefab
 * by star and by race, loads the save and shows the level-select objects. CallFightStart starts
 * the mission and swaps to the fight objects. Kills add points through CallGamePointUp, and
 * reaching the target set by CallGamePointInit ends the fight as a win. CallFightFinish shows the
 * result and changes the rank, then five seconds later ends the mission, destroys summons and
 * returns to level select.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElfTown : MonoBehaviour {
	public static ElfTown ins;

	public enum GameStep{
		LevelSelect,
		Fight,
	}
	public GameObject[] objectsLevelSelect;
	public GameObject[] objectsFight;

	public bool HerosResetIndex;
	public HeroAttr[] heros;

	//important for auto release props
	[HideInInspector]
	public List<GameObject> summonHeros;
	[HideInInspector]
	public int gamePoint;
	[HideInInspector]
	public int compeletePoint;
	[HideInInspector]
	public List<HeroAttr>[] herosByStar;
	[HideInInspector]
	public List<HeroAttr>[] herosByRace;
	int levelNow;

	bool isFighting = false;
	public void CallFightStart(int rank, int playerIndex){
		isFighting = true;
		cMission.ins.CallStart(rank,playerIndex);
		ToFight ();
	}
	public void CallFightFinish (bool win){
		// Runs once per fight: any further call returns here, so the rank changes only once.
		if(!isFighting) return;
		isFighting = false;
		if(win) cPanel.ins.MissionCompelte();
		else cPanel.ins.MissionFailed();
		cSave.ins.ChangeRank(win);
		Invoke("InvokeFightFinish",5f);
	}

	public void CallGamePointUp(HeroAttr hero){
		gamePoint += cHelper.KillPoint(hero.star);
		//check game over
		if(gamePoint>=compeletePoint){
			gamePoint = compeletePoint;
			CallFightFinish(true);
		}
	}
	/// <summary>
	/// Call this before any points are counted: the target starts at zero, so without it the first
	/// kill wins.
	/// </summary>
	public void CallGamePointInit(int complete){
		compeletePoint = complete;
		gamePoint = 0;
	}
	//event

	void Awake () {
		ins = this;
	}
	// Use this for initialization
	void Start () {
		//initial
		if(HerosResetIndex){
			for(int i=0;i<heros.Length;i++){
				heros[i].index = i;
			}
		}
		//reserve memory
		herosByStar = new List<HeroAttr>[cDefine.ins.gameStarMax];
		for(int i=0;i<herosByStar.Length;i++){
			herosByStar[i] = new List<HeroAttr>();
		}
		herosByRace = new List<HeroAttr>[8];
		for(int i=0;i<herosByRace.Length;i++){
			herosByRace[i] = new List<HeroAttr>();
		}
		//add to list
		foreach(HeroAttr hero in heros){
			herosByStar[hero.star].Add(hero);
			herosByRace[(int)hero.type].Add(hero);
		}

		GameStart();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void GameStart(){
		//load saving
		cSave.ins.Load();
		ToRoom();
	}
	//change to room
	void ToRoom(){
		foreach(GameObject g in objectsLevelSelect){
			NGUITools.SetActive(g, true);
		}
		foreach(GameObject g in objectsFight){
			NGUITools.SetActive(g, false);
		}
		cMusic.PlayEnvironment();
		cPanel.ins.MenuMain();
	}
	void ToFight(){
		foreach(GameObject g in objectsLevelSelect){
			NGUITools.SetActive(g, false);
		}
		foreach(GameObject g in objectsFight){
			NGUITools.SetActive(g, true);
		}

		//performance need
		Invoke("InvokeRefreshFight", 0.1f);
	}
	void InvokeRefreshFight(){
		foreach(GameObject g in objectsFight){
			NGUITools.SetActive(g, false);
		}
		foreach(GameObject g in objectsFight){
			NGUITools.SetActive(g, true);
		}
	}
	void InvokeFightFinish(){
		cMission.ins.CallEnd();
		//remove summon
		foreach(GameObject m in summonHeros){
			// Summons whose timed Destroy already ran test false and are skipped.
			if(m) Destroy(m);
		}
		summonHeros.Clear();
		ToRoom();
	}
}
