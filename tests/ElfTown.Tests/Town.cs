using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The town that the start builds, from a cleared world and a reset save.
/// </summary>
static class Town
{
	public static void Start()
	{
		Host.Clear();
		Host.levels = new Action[] { Program.Loader, Program.Town };
		Host.Load(1);
		cSave.ins.Reset();
		Host.Frame();
	}

	public static void Wait(float seconds)
	{
		for(int i = 0; i < seconds * 30; i++) Host.Frame();
	}

	// A copy of hero prefab i (race i), facing +z, after its Start; its AI stays off unless asked.
	public static HeroAttr Hero(int prefab, Vector3 position, int team, bool ai = false)
	{
		GameObject o = (GameObject)UnityEngine.Object.Instantiate(ElfTown.ins.heros[prefab].gameObject, position, Quaternion.identity);
		HeroAttr hero = o.GetComponent<HeroAttr>();
		hero.team = team;
		o.GetComponent<HeroAI>().enabled = ai;
		Host.Frame();
		return hero;
	}

	// How much a skill that the caster casts from its right hand changes who's HP in the given seconds.
	public static int Hit(HeroAttr caster, string cmd, float seconds, HeroAttr who)
	{
		int hp = who.HP;
		cSkill.Call(cmd, caster, caster.motion.BonePos("RH"));
		Wait(seconds);
		return who.HP - hp;
	}

	// The race button, as the start gives it, and the frame in which the player starts.
	public static HeroAttr Fight(int race)
	{
		Program.Run("fight " + race);
		Host.Frame();
		return HeroManager.ins.player;
	}
}
