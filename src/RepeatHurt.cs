using UnityEngine;

/// <summary>
/// Damage or heal over time: hurts its hero by amount once a second for the given seconds, then
/// removes itself. A negative amount heals.
/// </summary>
public class RepeatHurt : Hero {
	HeroAttr from;
	int amount;

	public static void Call(HeroAttr target, int amount, float seconds, HeroAttr from){
		RepeatHurt repeat = target.gameObject.AddComponent<RepeatHurt>();
		repeat.amount = amount;
		repeat.from = from;
		repeat.InvokeRepeating("RepeatHit",1f,1f);
		Destroy(repeat,seconds);
	}

	void RepeatHit(){
		attr.Hurt(amount,from,true);
	}
}
