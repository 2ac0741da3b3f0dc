using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton, assigned in Awake. Holds the live heroes and the player's hero.
/// </summary>
public class HeroManager : MonoBehaviour {
	public static HeroManager ins;

	[HideInInspector]
	public List<HeroAttr> heros = new List<HeroAttr>();
	[HideInInspector]
	public HeroAttr player;

	void Awake () {
		ins = this;
	}
}
