/*
 * Checks single rules on their own: the cString parser of cast commands, rank and world rank in
 * cSave, status timing, how statuses change walking and casting, and passive damage rates. It also
 * covers mission setup, cHelper's floor snaps, ray checks and picks, and the environment clip
 * choice. Most facts start from Town.Start and use its Hero, Hit and Wait helpers, so time passes
 * at 30 frames per second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where a job's test does not reach them.
/// </summary>
public class RuleTests
{
	[Fact]
	public void CommandKeysCountAfterACommaUpToASpace()
	{
		float f;
		int n;
		// A key counts only after a comma and before the first space. So the leading "d5" is
		// skipped and d reads -0.25, "t9" past the space is not found, and p reads 3 from p3.7
		// although "pin" also starts with p. A failed Int leaves 0 in n.
		cString c = new cString("d5,dd2.5,d-0.25,p3.7,pin ,t9");
		Assert.Equal(-0.25f, c.Float("d", out f) ? f : 1);
		Assert.Equal(2.5f, c.Float("dd", out f) ? f : 1);
		Assert.True(c.Int("p", out n));
		Assert.Equal(3, n);
		Assert.True(c.Int("pin", out n));
		Assert.False(c.Float("t", out f));
		Assert.False(c.Int("dt", out n));
		Assert.Equal(0, n);
		Assert.False(new cString("d5").Float("d", out f));
		Assert.Equal("dd2.5", c.Part(1));
		// With no key, Float and Int read the first word's number after its letter: 0.5 from
		// "T0.5", -1 from "A-1".
		Assert.Equal(0.5f, new cString("T0.5 A-1").Float());
		Assert.Equal(-1, new cString("A-1").Int());
	}

	[Fact]
	public void RankChangesByStreakWithALowStarBonus()
	{
		Town.Start();
		Town.Fight(0);
		cSave save = cSave.ins;
		// From rank 0, two wins add 6 then 7 and three losses take 5, 6 and 2, which ends at
		// exactly 0.
		int[] gains = { 6, 7, -5, -6, -2 };
		bool[] wins = { true, true, false, false, false };
		for(int i = 0; i < gains.Length; i++)
		{
			int rank = save.rank;
			save.ChangeRank(wins[i]);
			Assert.Equal(gains[i], save.rank - rank);
		}
		Assert.Equal(0, save.rank);
		// A win from 250 with winPoint 5 adds 7 and sets rankLevel 1; a loss from 450 takes only 1
		// and sets rankLevel 2.
		save.rank = 250;
		save.winPoint = 5;
		save.ChangeRank(true);
		Assert.Equal(257, save.rank);
		Assert.Equal(1, save.rankLevel);
		save.rank = 450;
		save.ChangeRank(false);
		Assert.Equal(449, save.rank);
		Assert.Equal(2, save.rankLevel);
	}

	[Fact]
	public void WorldRankInterpolatesWithinTheLevel()
	{
		Town.Start();
		cSave save = cSave.ins;
		save.rank = 50;
		// The text depends on rank and rankLevel together; each pair here has one fixed expected
		// string.
		Assert.Equal("5195万名", save.GetWorldRank());
		save.rankLevel = 9;
		save.rank = 950;
		Assert.Equal("8名", save.GetWorldRank());
		save.rankLevel = 13;
		save.rank = 1350;
		Assert.Equal("1名", save.GetWorldRank());
	}

	[Fact]
	public void StatusTimeOnlyExtendsAndExpires()
	{
		Host.Clear();
		cStatus status = new cStatus();
		status.Set((int)cStatus.Status.Stay, 1);
		// A later, shorter Set must not shorten the first second. Stay still holds after 0.5 s and
		// has expired after 1.1 s in all.
		status.Set((int)cStatus.Status.Stay, 0.2f);
		Town.Wait(0.5f);
		Assert.True(status.Has(cStatus.Status.Stay));
		Assert.False(status.Has(cStatus.Status.Dizzy));
		Town.Wait(0.6f);
		Assert.False(status.Has(cStatus.Status.Stay));
		Assert.Equal("眩晕", cStatus.GetText(cStatus.Status.Dizzy));
	}

	[Fact]
	public void StatusesStopOrChangeSpeedAndSilenceRunsItsScript()
	{
		Town.Start();
		cStatus.Status[] statuses = { cStatus.Status.None, cStatus.Status.Stay, cStatus.Status.Dizzy, cStatus.Status.Freeze, cStatus.Status.SpeedUp, cStatus.Status.SpeedDown };
		// Distances walked in 0.5 s: 2 with no status, 0 under Stay, Dizzy or Freeze, 3 under
		// SpeedUp (1.5 times) and 1.4 under SpeedDown (0.7 times).
		float[] moved = { 2, 0, 0, 0, 3, 1.4f };
		HeroAttr[] heros = statuses.Select((s, i) => Town.Hero(0, new Vector3(2 * i - 6, 0, -3), 1)).ToArray();
		for(int i = 0; i < heros.Length; i++)
		{
			heros[i].motion.SetStatus((int)statuses[i], 1);
			heros[i].motion.CallMove(0, 1);
		}
		Town.Wait(0.5f);
		for(int i = 0; i < heros.Length; i++)
			Assert.Equal(moved[i], heros[i].transform.position.z + 3, 3);
		// The dizzy hero must refuse a cast.
		Assert.False(heros[2].motion.CallCast("A3"));

		cMotion silenced = heros[0].motion;
		// Under Silence even an F cast is refused. Within 0.2 s effect 54 is on the left hand,
		// event 10 has played and the status text shows the silence entry.
		silenced.SetStatus((int)cStatus.Status.Silence, 1);
		Assert.False(silenced.CallCast("F A3"));
		Town.Wait(0.2f);
		Assert.Equal("Effect 54", silenced.BonePos("LH").GetChild(0).name);
		Assert.Contains("event 10 on Fire Elf", Host.sounds);
		Assert.Contains("[00FFFF]沉默", Program.Status());
	}

	[Fact]
	public void SkillRatesFollowThePassives()
	{
		Town.Start();
		HeroAttr caster = Town.Hero(6, Vector3.zero, 1);
		HeroAttr target = Town.Hero(3, new Vector3(0, 0, 3), 2);
		caster.shootPos = target.transform.position;
		System.Func<PassiveSkill, SkillAttr.Type, PassiveSkill, int> damage = (power, type, defense) =>
		{
			caster.passive = power;
			caster.currentSkillType = type;
			target.passive = defense;
			return -Town.Hit(caster, "SRH,p1,s-1,d2,r1,t1", 0.2f, target);
		};
		// d2 deals 20. DefFire halves a Fire skill to 10 but not Ice, NatureWeak doubles Nature to
		// 40, and the Dark passive lifts only Dark skills, to 30.
		Assert.Equal(20, damage(PassiveSkill.None, SkillAttr.Type.Fire, PassiveSkill.None));
		Assert.Equal(10, damage(PassiveSkill.None, SkillAttr.Type.Fire, PassiveSkill.DefFire));
		Assert.Equal(20, damage(PassiveSkill.None, SkillAttr.Type.Ice, PassiveSkill.DefFire));
		Assert.Equal(40, damage(PassiveSkill.None, SkillAttr.Type.Nature, PassiveSkill.NatureWeak));
		Assert.Equal(30, damage(PassiveSkill.Dark, SkillAttr.Type.Dark, PassiveSkill.None));
		Assert.Equal(20, damage(PassiveSkill.Dark, SkillAttr.Type.Fire, PassiveSkill.None));
	}

	[Fact]
	public void MissionStarsAndGoalFollowTheRank()
	{
		Town.Start();
		cSave.ins.rank = 450;
		Town.Fight(0);
		cSpawn[] spawns = cMission.ins.GetComponentsInChildren<cSpawn>();
		HeroAttr[] queued = spawns.SelectMany(s => s.spawns).Select(g => g.GetComponent<HeroAttr>()).ToArray();
		// At rank 450 exactly two spawns get heroes, all of star 2 or 3. compeletePoint lies
		// between a fifth of their summed KillPoint minus 1 and 36 percent of it.
		Assert.Equal(2, spawns.Count(s => s.spawns.Count > 0));
		Assert.All(queued, h => Assert.InRange(h.star, 2, 3));
		int total = queued.Sum(h => cHelper.KillPoint(h.star));
		Assert.InRange(ElfTown.ins.compeletePoint, total / 5 - 1, total * 36 / 100);
	}

	[Fact]
	public void HelperSnapsChecksRaysAndPicksOut()
	{
		Town.Start();
		// From y 5 the point drops to floor 0, from y 20 it stays, and from y -5 it rises to -1.
		Assert.True(cHelper.PosDownToFloor(new Vector3(1, 5, -3)) == new Vector3(1, 0, -3));
		Assert.True(cHelper.PosDownToFloor(new Vector3(1, 20, -3)) == new Vector3(1, 20, -3));
		Assert.True(cHelper.PosUpToFloor(new Vector3(1, -5, -3)) == new Vector3(1, -1, -3));
		// A ray from (0, 1, -4) toward -z must find something within 3 units but not within 1.
		Assert.True(cHelper.RayCheck(new Vector3(0, 1, -4), -Vector3.forward, 3));
		Assert.False(cHelper.RayCheck(new Vector3(0, 1, -4), -Vector3.forward, 1));
		Assert.Equal(1000, cHelper.KillPoint(3));
		// Over twenty calls, MathPickOut(5, 5) must give 0 to 4 each once, in any order.
		for(int i = 0; i < 20; i++)
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, cHelper.MathPickOut(5, 5).OrderBy(x => x));
	}

	[Fact]
	public void EnvironmentClipFollowsTheStarBand()
	{
		Town.Start();
		for(int star = 1; star <= 6; star++)
		{
			Host.sounds.Clear();
			// Ranks 0 to 1000 step the star band. Stars 1 to 5 must play environment clip star -
			// 1, while star 6 only checks the prefix.
			cSave.ins.rank = (star - 1) * 200;
			cMusic.PlayEnvironment();
			Assert.StartsWith("environment " + (star <= 5 ? "" + (star - 1) : ""), Host.sounds.Single());
		}
	}
}
