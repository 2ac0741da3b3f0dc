using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, through the town that the start builds.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Unlike the other facts, this one loads level 0, the loader, with a rank of 450 already in
	/// PlayerPrefs, and needs two frames before the town exists. The rank must come back through
	/// cSave, and the hero prefabs must be sorted by star and by race.
	/// </summary>
	[Fact]
	public void LoaderBringsUpTheTownFromTheSave()
	{
		Host.Clear();
		Host.levels = new Action[] { Program.Loader, Program.Town };
		PlayerPrefs.SetInt("Rank", 450);
		Host.Load(0);
		Host.Frame();
		Host.Frame();
		Assert.Equal(450, cSave.ins.rank);
		Assert.Equal(new[] { 0, 6 }, ElfTown.ins.herosByStar[1].Select(h => (int)h.type));
		Assert.Equal(3, ElfTown.ins.herosByRace[(int)SkillAttr.Type.Light].Single().index);
		Assert.Contains("environment 2 on Game", Host.sounds);
		Assert.Contains("panels: main | room on, fight off", Program.Status());
	}

	/// <summary>
	/// Each show call must leave its own name as the first entry of the panel list, so calling them
	/// in turn checks that a new menu replaces the last one; MenuMain comes last.
	/// </summary>
	[Fact]
	public void PanelShowsExactlyOneMenu()
	{
		Town.Start();
		cPanel p = cPanel.ins;
		foreach(var (show, name) in new (Action, string)[] { (p.MenuRace, "race"), (p.MissionCompelte, "complete"), (p.MissionFailed, "failed"), (p.MenuMain, "main") })
		{
			show();
			Assert.Contains("panels: " + name + " |", Program.Status());
		}
	}

	/// <summary>
	/// Fight(3) must give a Light player that is saved, on team -1, standing on one of the
	/// mission's spawn points at floor height 0.
	/// </summary>
	[Fact]
	public void RaceButtonStartsAFight()
	{
		Town.Start();
		HeroAttr player = Town.Fight(3);
		Assert.Equal(SkillAttr.Type.Light, player.type);
		Assert.True(player.isPlayer && player.needSave);
		Assert.Equal(-1, player.team);
		Assert.Contains(cMission.ins.GetComponentsInChildren<cSpawn>(), s => player.Distance(s.transform.position) < 0.01f);
		Assert.Equal(0, player.transform.position.y, 3);
		Assert.True(ElfTown.ins.compeletePoint > 0);
		Assert.Contains("room off, fight on", Program.Status());
		// The first fight object is switched off, and within 0.1 s, which Town.Wait turns into 3
		// frames, it must be back on.
		ElfTown.ins.objectsFight[0].SetActive(false);
		Town.Wait(0.1f);
		Assert.True(ElfTown.ins.objectsFight[0].activeSelf);
	}

	[Fact]
	public void SpawnFillsNearTheCameraAndClearsFarFromIt()
	{
		Town.Start();
		cSpawn spawn = cMission.ins.GetComponentsInChildren<cSpawn>()[0];
		// Three copies of hero prefab 0 are queued on the first spawn point, and the camera is put
		// right on it.
		spawn.spawns.AddRange(Enumerable.Repeat(ElfTown.ins.heros[0].gameObject, 3));
		Camera.main.transform.position = spawn.transform.position;
		// The first frame near the camera only hides the spawn marker. One more frame gives 1
		// child, and 0.1 s (3 frames) later all 3 are out.
		Host.Frame();
		Assert.False(spawn.renderer.enabled);
		Assert.Equal(0, spawn.transform.childCount);
		Host.Frame();
		Assert.Equal(1, spawn.transform.childCount);
		Town.Wait(0.1f);
		Assert.Equal(3, spawn.transform.childCount);
		// Moving the camera 60 units away must clear every spawned child and show the marker again
		// within one frame.
		Camera.main.transform.position = spawn.transform.position + new Vector3(0, 0, 60);
		Host.Frame();
		Assert.Equal(0, spawn.transform.childCount);
		Assert.True(spawn.renderer.enabled);
	}

	[Fact]
	public void AISeeksAttacksGoesBackAndStopsWhenDead()
	{
		Town.Start();
		// Only this hero has its AI on; the team 2 enemy 3 units ahead has its AI off.
		HeroAttr hero = Town.Hero(0, Vector3.zero, 1, true);
		HeroAttr enemy = Town.Hero(1, new Vector3(0, 0, 3), 2);
		HeroAI ai = hero.GetComponent<HeroAI>();
		// Runs at most 9000 frames and stops as soon as the enemy has lost any HP.
		for(int i = 0; i < 9000 && enemy.HP == enemy.MHP; i++) Host.Frame();
		Assert.Equal(HeroAI.AIStep.Attack, ai.aiStep);
		Assert.Same(enemy, hero.target);
		Assert.True(enemy.HP < enemy.MHP);
		// Once the target is cleared, the AI must switch to Back within 90 frames.
		hero.target = null;
		for(int i = 0; i < 90 && ai.aiStep == HeroAI.AIStep.Attack; i++) Host.Frame();
		Assert.Equal(HeroAI.AIStep.Back, ai.aiStep);
		// Each side step has its band: within a few attacks the hero steps to its left too.
		bool left = false;
		for(int i = 0; i < 1800 && !left; i++)
		{
			// The right vector is read before the frame, so a dot product below -0.01 between the
			// frame's movement and that vector means a step to the left.
			Vector3 position = hero.transform.position, right = hero.transform.right;
			Host.Frame();
			left = Vector3.Dot(hero.transform.position - position, right) < -0.01f;
		}
		Assert.True(left);
		// Teleported 30 units off and stopped, the hero must still be in Back after 2 s. It must
		// then reach Seek within 360 frames, closer to bornPos than HeroAI.BackRange.
		hero.transform.position = new Vector3(30, 0, 0);
		hero.motion.CallMove(0, 0);
		Town.Wait(2);
		Assert.Equal(HeroAI.AIStep.Back, ai.aiStep);
		for(int i = 0; i < 360 && ai.aiStep == HeroAI.AIStep.Back; i++) Host.Frame();
		Assert.Equal(HeroAI.AIStep.Seek, ai.aiStep);
		Assert.True(hero.Distance(hero.bornPos) < HeroAI.BackRange);
		// A hurt of 10000 kills the hero, and one frame later its AI step must be None.
		hero.Hurt(10000, enemy, false);
		Host.Frame();
		Assert.Equal(HeroAI.AIStep.None, ai.aiStep);
	}

	[Fact]
	public void MotionMovesRunsScriptsAndPlacesEffects()
	{
		Town.Start();
		HeroAttr hero = Town.Hero(0, new Vector3(0, 0, -3), 1);
		cMotion motion = hero.motion;
		// CallMove(0, 1) walks toward +z, so from -3 the hero must be near -1 after 0.5 s (15
		// frames).
		motion.CallMove(0, 1);
		Town.Wait(0.5f);
		Assert.InRange(hero.transform.position.z, -1.1f, -0.9f);
		// After turning to face -z, the walk goes the other way: two more seconds take z to about
		// -5.
		motion.CallLookAt(new Vector3(0, 0, -20));
		Town.Wait(2);
		Assert.InRange(hero.transform.position.z, -5.2f, -4.9f);
		hero.transform.position = Vector3.zero;
		motion.CallLookAt(new Vector3(0, 0, 20));
		// With cDefine.ins.worldSpace set to (0, 1, 0, 3), two seconds toward +z from the origin
		// must end between 1.9 and 2.15.
		cDefine.ins.worldSpace = new Vector4(0, 1, 0, 3);
		Town.Wait(2);
		Assert.InRange(hero.transform.position.z, 1.9f, 2.15f);
		motion.CallMove(0, 0);

		// The full cast is accepted and "A5" is then refused. A frame later Motion reads 3, and
		// after 1 s event 4 has played and one effect hangs under the right hand.
		Assert.True(motion.CallCast("A3 T0.5 M4 SRH,p1,c0,t2,bind"));
		Assert.False(motion.CallCast("A5"));
		Host.Frame();
		Assert.Equal(3, hero.GetComponent<Animator>().GetInteger("Motion"));
		Town.Wait(1);
		Assert.Contains("event 4 on Fire Elf", Host.sounds);
		Assert.Equal(1, motion.BonePos("RH").childCount);
		// After that second "A3 T5" is accepted, and "F A7" is accepted straight after it; two
		// frames later Motion reads 7.
		Assert.True(motion.CallCast("A3 T5"));
		Assert.True(motion.CallCast("F A7"));
		Host.Frame();
		Host.Frame();
		Assert.Equal(7, hero.GetComponent<Animator>().GetInteger("Motion"));

		// Effect 2 must appear as a child of the left hand at its exact position and be gone after
		// 1.1 s.
		motion.CallEffect("LH", 2, 1);
		Transform effect = motion.BonePos("LH").GetChild(0);
		Assert.Equal("Effect 2", effect.name);
		Assert.True(effect.position == motion.BonePos("LH").position);
		Town.Wait(1.1f);
		Assert.Equal(0, motion.BonePos("LH").childCount);
	}

	[Fact]
	public void SkillsDamageAndHealByKind()
	{
		Town.Start();
		HeroAttr caster = Town.Hero(2, Vector3.zero, 1);
		HeroAttr target = Town.Hero(3, new Vector3(0, 0, 3), 2);
		HeroAttr behind = Town.Hero(3, new Vector3(0, 0, 5), 2);
		caster.shootPos = target.transform.position + 0.72f * Vector3.up;
		int atk = caster.ATK, heal = caster.MHP / 10;
		// Town.Hit returns the HP change over its window, so every expected value is a multiple of
		// ATK or of a tenth of MHP. Over 1.5 s, repeat0.5 gives 3 hits; dd1,dt2 over 2.5 s gives
		// 2; hh0.1,ht2 heals twice.
		Assert.Equal(-atk, Town.Hit(caster, "SRH,p1,s8,d1,r0.5,t2", 1.5f, target));
		// Without pin, the hero 2 units behind the target keeps full HP; with pin, the same shot
		// takes ATK from it.
		Assert.Equal(0, behind.HP - behind.MHP);
		Assert.Equal(-atk, Town.Hit(caster, "SRH,p1,s8,d1,r0.5,t2,pin", 1.5f, behind));
		Assert.Equal(-atk, Town.Hit(caster, "SRH,p2,s-1,d1,r1,t1", 0.5f, target));
		Assert.Equal(-atk, Town.Hit(caster, "SRH,p3,s-1,c1,d1,r1,t1", 0.5f, target));
		Assert.Equal(-3 * atk, Town.Hit(caster, "SRH,p4,s-1,c2,d1,r1,t1.2,repeat0.5", 1.5f, target));
		Assert.Equal(-2 * atk, Town.Hit(caster, "SRH,p5,s-1,dd1,dt2,r1,t1", 2.5f, target));
		// The caster loses 200 first so the heals count. The end HP is MHP - 200 plus three tenths
		// of MHP.
		caster.Hurt(200, target, false);
		Assert.Equal(heal, Town.Hit(caster, "SRH,p6,c0,h0.1,t1", 0.2f, caster));
		Assert.Equal(2 * heal, Town.Hit(caster, "SRH,p7,c0,hh0.1,ht2,t1", 2.5f, caster));
		Assert.Equal(caster.MHP - 200 + 3 * heal, caster.HP);
	}

	[Fact]
	public void SkillsBuffSummonMarkAndSound()
	{
		Town.Start();
		HeroAttr caster = Town.Hero(2, Vector3.zero, 5);
		HeroAttr target = Town.Hero(3, new Vector3(0, 0, 3), 2);
		caster.shootPos = target.transform.position;
		Transform hand = caster.motion.BonePos("RH");
		// Four casts go out at once. After 0.2 s the target is dizzy, the caster is sped up, and
		// one summon on the caster's team exists. The hand holds effect 4 at scale 2 with a Tag
		// child. One second later the summon tests false, as a destroyed object, and the hand is
		// empty.
		cSkill.Call("SRH,p1,s-1,d1,r1,t1,b4,bt1", caster, hand);
		cSkill.Call("SRH,p2,c0,bm2,bt1,t1", caster, hand);
		cSkill.Call("SRH,p3,c0,summon0,t1", caster, hand);
		cSkill.Call("SRH,p4,c0,t1,bind,pr2,m1", caster, hand);
		Town.Wait(0.2f);
		Assert.True(target.motion.HasStatus(cStatus.Status.Dizzy));
		Assert.True(caster.motion.HasStatus(cStatus.Status.SpeedUp));
		HeroAttr summon = ElfTown.ins.summonHeros.Single().GetComponent<HeroAttr>();
		Assert.Equal(caster.team, summon.team);
		Transform bound = hand.GetChild(0);
		Assert.Equal("Effect 4", bound.name);
		Assert.Equal(2, bound.localScale.x);
		Assert.Equal("Tag", bound.GetChild(0).name);
		Assert.Contains("effect 1 on Electric Elf", Host.sounds);
		Town.Wait(1);
		Assert.False(summon);
		Assert.Equal(0, hand.childCount);
	}

	[Fact]
	public void SkillChoiceFollowsStarLayerAndCooldown()
	{
		Town.Start();
		HeroAttr hero = Town.Hero(3, Vector3.zero, 1);
		// star, layer, cooldown: star 5 is above the hero's 4, and layer 5 comes twice.
		int[,] rows = { { 1, 0, 6 }, { 2, 1, 5 }, { 4, 2, 4 }, { 5, 3, 1 }, { 1, 4, 3 }, { 3, 5, 2 }, { 2, 5, 1 } };
		cDefine.ins.allSkill[3] = Enumerable.Range(0, 7).Select(i => new SkillAttr { type = SkillAttr.Type.Light, star = rows[i, 0], layer = rows[i, 1], cd = rows[i, 2], cmd = "A" + (10 + i) }).ToList();
		// As a non-player the hero gets 3 skills. As a player it gets 5: the star 5 row is dropped
		// and one of the two layer 5 rows, leaving 5 distinct layers, ordered by cooldown.
		cDefine.ins.FillSkills(hero);
		Assert.Equal(3, hero.skills.Count);
		hero.isPlayer = true;
		cDefine.ins.FillSkills(hero);
		Assert.Equal(5, hero.skills.Count);
		Assert.All(hero.skills, s => Assert.True(s.star <= 4));
		Assert.Equal(5, hero.skills.Select(s => s.layer).Distinct().Count());
		Assert.Equal(hero.skills.OrderBy(s => s.cd).Select(s => s.cd), hero.skills.Select(s => s.cd));
		Assert.Equal(5, hero.skillCDs.Length);

		// The first two casts must play A10 and A11, the commands of rows 0 and 1, and set the
		// current skill type to Light.
		hero.Cast();
		Host.Frame();
		Assert.Equal(10, hero.GetComponent<Animator>().GetInteger("Motion"));
		Host.Frame();
		hero.Cast();
		Host.Frame();
		Assert.Equal(11, hero.GetComponent<Animator>().GetInteger("Motion"));
		Assert.Equal(SkillAttr.Type.Light, hero.currentSkillType);
	}

	[Fact]
	public void HeroStatsHurtHealDeathTextAndHud()
	{
		Town.Start();
		cSave.ins.SetHeroLevel(2, 5);
		HeroAttr player = Town.Fight(2);
		Assert.Equal(5, player.level);
		// At level 5 race 2 has MHP 300*14*12/100 = 504 and ATK 30*14/10 = 42. LevelUP stores 6
		// under Hero2 and lifts MHP to 540 while HP stays 504, so the HUD shows 504/540, which is
		// 0.93.
		Assert.Equal(300 * 14 * 12 / 100, player.MHP);
		Assert.Equal(30 * 14 / 10, player.ATK);
		player.LevelUP();
		Assert.Equal(6, PlayerPrefs.GetInt("Hero2", -1));
		Assert.Equal(540, player.MHP);
		Host.Frame();
		Assert.Contains("HUD: Electric Elf HP 504/540 (0.93) points 0/" + ElfTown.ins.compeletePoint, Program.Status());

		HeroAttr enemy = Town.Hero(4, new Vector3(20, 0, -20), 1);
		ElfTown.ins.CallGamePointInit(1000000);
		// A hurt of 100 with the flag true takes 70, leaving 430 and a -70 text. A hurt of -1000
		// heals back only to 500, and two hurts of 1000 kill the enemy.
		enemy.Hurt(100, player, true);
		Assert.Equal(430, enemy.HP);
		Assert.Contains("texts: -70", Program.Status());
		enemy.Hurt(-1000, player, false);
		Assert.Equal(500, enemy.HP);
		enemy.Hurt(1000, player, false);
		enemy.Hurt(1000, player, false);
		Assert.True(enemy.isDead);
		Assert.Equal(100000, ElfTown.ins.gamePoint);
		// After 1.1 s the damage text list must be empty.
		Town.Wait(1.1f);
		Assert.Contains("texts: \n", Program.Status());
	}

	[Fact]
	public void ResultChangesRankAndReturnsToTheRoom()
	{
		Town.Start();
		HeroAttr player = Town.Fight(0);
		// After a summon is cast, team 1 enemies are killed one by one until gamePoint reaches
		// compeletePoint. Winning from rank 0 adds 6 and shows the complete panel with a 6-point
		// text. After 5.1 s the room is back and no heroes are left.
		cSkill.Call("SRH,p3,c0,summon0,t30", player, player.motion.BonePos("RH"));
		Town.Wait(1);
		foreach(HeroAttr enemy in HeroManager.ins.heros.Where(h => h.team == 1).ToArray())
			if(ElfTown.ins.gamePoint < ElfTown.ins.compeletePoint) enemy.Hurt(10000, player, false);
		Assert.Equal(ElfTown.ins.compeletePoint, ElfTown.ins.gamePoint);
		Assert.Equal(6, cSave.ins.rank);
		string status = Program.Status();
		Assert.Contains("panels: complete |", status);
		Assert.Contains("获得6积分!", status);
		Town.Wait(5.1f);
		Assert.Contains("panels: main | room on, fight off", Program.Status());
		Assert.Empty(HeroManager.ins.heros);

		player = Town.Fight(0);
		// A second fight lost by hurting the player itself takes 5, so the rank drops from 6 to 1.
		player.Hurt(10000, player, false);
		Assert.Equal(1, cSave.ins.rank);
		status = Program.Status();
		Assert.Contains("panels: failed |", status);
		Assert.Contains("失去5积分!", status);
	}

	[Fact]
	public void SaveLastsFromOneStartToTheNext()
	{
		Town.Start();
		Town.Fight(1);
		cSave.ins.SetHeroLevel(1, 7);
		// F12 W wins, and the save must outlast Host.Clear and a reload from level 0 with rank 6
		// and race 1 at level 7. Reset and Load then give rank 0 and level -1.
		Program.Run("keys F12 W");
		Host.Clear();
		Host.Load(0);
		Host.Frame();
		Host.Frame();
		Assert.Contains("rank 6 star 1 rankLevel 0 妖界村村民 world 6383万名 winPoint 2", Program.Status());
		Assert.Equal(7, cSave.ins.GetHeroLevel(1));
		cSave.ins.Reset();
		cSave.ins.Load();
		Assert.Equal(0, cSave.ins.rank);
		Assert.Equal(-1, cSave.ins.GetHeroLevel(1));
	}

	[Fact]
	public void SoundsPlayByIndexAndFootstepsByFloor()
	{
		Town.Start();
		HeroAttr hero = Town.Hero(0, new Vector3(-5, 0, 5), 1);
		Host.sounds.Clear();
		cMusic.PlayEffect(hero.gameObject, 2);
		cMusic.PlayEffect(hero.gameObject, 3);
		cMusic.PlayEvent(hero.gameObject, 10);
		cMusic.PlayEvent(hero.gameObject, 11);
		cMusic.PlayFootstep(hero, 1);
		hero.transform.position = new Vector3(5, 0, 5);
		cMusic.PlayFootstep(hero, 1.5f);
		Assert.Equal(1, hero.footstepAudioWater.volume);
		hero.transform.position = new Vector3(5, 0, -5);
		cMusic.PlayFootstep(hero, 1);
		Assert.Equal(0, hero.footstepAudioWater.volume);
		// Only four entries are expected: effect 3, event 11 and the footstep at (5, 0, 5) add
		// none. That footstep sets the water footstep volume to 1 instead, and the next one at (5,
		// 0, -5) sets it back to 0.
		Assert.Equal(4, Host.sounds.Count);
		Assert.Equal("effect 2 on Fire Elf", Host.sounds[0]);
		Assert.Equal("event 10 on Fire Elf", Host.sounds[1]);
		Assert.StartsWith("wood step", Host.sounds[2]);
		Assert.StartsWith("step", Host.sounds[3]);
	}

	[Fact]
	public void CameraOrbitsZoomsAndFollowsEveryFight()
	{
		Town.Start();
		HeroAttr player = Town.Fight(0);
		Transform camera = Camera.main.transform;
		Func<Vector3> eye = () => player.transform.position + 0.8f * Vector3.up;
		// A scroll of 0.3 puts the camera 1.2 from the eye point 0.8 above the player. Mouse 45 0
		// swings it to straight -x of the eye. Mouse 0 100 is held where forward.y is sin 40°,
		// with the camera at height 0.2.
		Host.Mouse(0, 0, 0.3f);
		Host.Frame();
		Assert.Equal(1.2f, Vector3.Distance(camera.position, eye()), 3);
		Program.Run("mouse 45 0");
		Assert.Equal(-1.2f, camera.position.x - eye().x, 3);
		Program.Run("mouse 0 100");
		Assert.Equal(Math.Sin(40 * Math.PI / 180), camera.forward.y, 3);
		Assert.Equal(0.2f, camera.position.y, 3);

		ElfTown.ins.CallFightFinish(true);
		Town.Wait(5.1f);
		System.IO.StringWriter errors = new System.IO.StringWriter();
		Console.SetError(errors);
		// After a won fight and the return to the room, a second fight must write nothing to
		// standard error, with the camera 2.4 from the eye.
		player = Town.Fight(1);
		Host.Frame();
		Assert.Equal(2.4f, Vector3.Distance(camera.position, eye()), 3);
		Assert.Equal("", errors.ToString());
		// A wall behind the hero at eye height, within the zoomed-out distance: the camera stays in front of it.
		player.transform.position = new Vector3(0, 0, -3);
		Host.Mouse(0, 0, -1);
		Host.Frame();
		Assert.Equal(-5.8f, camera.position.z, 3);
	}

	[Fact]
	public void GMKeysWinLevelRankAndReset()
	{
		Town.Start();
		HeroAttr player = Town.Fight(0);
		// F12 L raises the player to level 11, F12 G sets rank 900, and F12 W shows the complete
		// panel. F12 R quits with the stored Rank back at 0.
		Program.Run("keys F12 L");
		Assert.Equal(11, player.level);
		Program.Run("keys F12 G");
		Assert.Equal(900, cSave.ins.rank);
		Program.Run("keys F12 W");
		Assert.Contains("panels: complete |", Program.Status());
		Program.Run("keys F12 R");
		Assert.True(Host.quit);
		Assert.Equal(0, PlayerPrefs.GetInt("Rank", -1));
	}

	[Fact]
	public void SpaceMakesOnlyThePlayerDance()
	{
		Town.Start();
		HeroAttr player = Town.Fight(0);
		Town.Wait(1);
		Program.Run("keys Space");
		Func<HeroAttr, int> motion = h => h.GetComponent<Animator>().GetInteger("Motion");
		// Space must put only the player's Motion into 17 to 22; every other hero stays outside
		// that range.
		Assert.InRange(motion(player), 17, 22);
		Assert.All(HeroManager.ins.heros.Where(h => h != player), h => Assert.NotInRange(motion(h), 17, 22));
	}
}
