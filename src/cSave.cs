/*
 * Keeps player progress in PlayerPrefs: rank points, a win/loss streak, rank level and per-hero
 * levels. It also derives the star, the rank title, the next threshold and an estimated world
 * placement. Load fills the fields from prefs. Reset writes defaults to prefs only, leaving the
 * fields as they are.
 */
using UnityEngine;

public class cSave : MonoBehaviour 
{
	public static cSave ins;
	
	static string[] rankNames = new string[]
	{
		"妖界村村民",
		"妖界村卫兵",
		"妖界村领队",
		"妖灵",
		"地妖",
		"天妖",
		"妖界领军",
		"妖界之王",
		"万妖帝君",
		"独孤妖煞",
		"古妖",
		"古妖",
		"古妖"
	};
	
	static int[] worldRanks = new int[]
	{
		65452148,
		38456107,
		9548264,
		2489123,
		164892,
		89475,
		16401,
		3846,
		684,
		11,
		5,
		2,
		1,
		1
	};
	
	public int playerIndex = -1;
		
	public int star
	{
		// Ranks 0–199 give star 1 and 200–399 give star 2.
		get { return rank/200 + 1; }
	}
	
	public string rankName
	{
		// Levels past the table reuse its last name.
		get { return rankNames[Mathf.Min(rankLevel,rankNames.Length-1)]; }
	}
	
	public int nextLevelRank
	{
		// Level 0 needs 100 points and level 3 needs 400.
		get { return rankLevel * 100 + 100; }
	}
	
	public int rankLevel;
	public int rank;
	public int winPoint;
	
	/// <summary>
	/// A -1 in a slot means no stored level; the prefs keys are "Hero0" to "Hero99".
	/// </summary>
	int[] heroLevels = new int[100];
	
	public void Load()
	{
		rank = PlayerPrefs.GetInt("Rank",0);
		winPoint = PlayerPrefs.GetInt("WinPoint",1);
		rankLevel = PlayerPrefs.GetInt("RankLevel",0);
		
		for(int i=0;i<heroLevels.Length;i++)
		{
			heroLevels[i] = PlayerPrefs.GetInt("Hero" + i,-1);
		}
	}
	
	/// <summary>
	/// Only prefs change here, so the fields keep their values until the next Load.
	/// </summary>
	public void Reset()
	{
		PlayerPrefs.SetInt("Rank",0);
		PlayerPrefs.SetInt("WinPoint",1);
		PlayerPrefs.SetInt("RankLevel",0);
		
		for(int i=0;i<heroLevels.Length;i++)
		{
			PlayerPrefs.SetInt("Hero" + i,-1);
		}
	}

	public int GetHeroLevel(int index)
	{
		return heroLevels[index];
	}
	
	public void SetHeroLevel(int index, int level)
	{
		heroLevels[index] = level;
		PlayerPrefs.SetInt("Hero" + index, level);
	}
	
	public void ChangeRank(bool win)
	{
		// A win after a loss restarts the streak at 1 and a loss after a win restarts it at -1;
		// otherwise the streak grows, capped at ±5. For example, -3 and a win gives 1.
		if (win && winPoint < 1)
		{
			winPoint = 1;
		}
		else if (!win && winPoint > -1)
		{
			winPoint = -1;
		}
		else
		{
			winPoint += win ? 1 : -1;
		}
			
		winPoint = Mathf.Min(5,Mathf.Max(-5,winPoint));
		
		// Low stars change harder: star 1 adds 4 either way. Winning at streak 3 gives +7, losing
		// at streak -2 gives -6, but a rank of 4 loses only 4, so rank never goes below 0.
		int extraScore = star == 1 ? 4 : star == 2 ? 2 : 0;

		extraScore = winPoint > 0 ? winPoint + extraScore : winPoint - extraScore;
		extraScore = rank + extraScore < 0 ? -rank : extraScore;

		rank += extraScore;
			
		PlayerPrefs.SetInt("Rank",rank);
		PlayerPrefs.SetInt("WinPoint",winPoint);

		HeroManager.ins.player.Print((win ? "获得" : "失去") + (win ? extraScore : -extraScore) + "积分!",false, 1.3f, 3);
			
		// Level rises by one at most per call and never falls.
		if(rank >= nextLevelRank)
		{
			rankLevel++;
			PlayerPrefs.SetInt("RankLevel",rankLevel);
		}
	}

	public string GetWorldRank()
	{
		// Past the table's end, its last entry stands.
		int a = worldRanks[Mathf.Min(rankLevel,worldRanks.Length-1)];
		int b = worldRanks[Mathf.Min(rankLevel+1,worldRanks.Length-1)];
		// c is the share of the level still to climb; rank 50 at level 0 gives 0.5, halfway
		// between the two entries, and reaching the threshold gives exactly b.
		float c = (nextLevelRank-rank)/100f;
		
		int r = (int)Mathf.Max(1,(b+(a-b)*c));
		
		// From 10000 on, the count is integer-divided by 10000 and given a different suffix, so
		// 25000 shows as 2.
		return r < 10000 ? r + "名" : r/10000 + "万名";
	}

	void Awake()
	{
		ins = this;
	}
};
