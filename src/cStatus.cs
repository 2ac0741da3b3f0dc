using UnityEngine;

/// <summary>
/// Stores one expiry time per status, in Time.time seconds.
/// </summary>
public class cStatus {

	public enum Status{
		None,
		Stay,//status 1
		SpeedUp,//speed
		SpeedDown,//speed
		Dizzy,//vertigo, unable to control other info
		Burn,// onetime damage
		ATKUp,//magic power, attack up
		ATKDown,//magic power, attack down
		Freeze,// just like stay
		Silence,//unable to continuous cast
		Curse,// speed down, attack down
		Blind,// deficient in  continuous cast
		Shield,//could defense one status disturbing
		Clone,// refresh status without remove exist status
		Summon,// summoning
		CDUp,// reduce casting delay
		CDDown,// add casting delay
		Poison,// damage overtime
		Death,//black hole, will be dead overtime
		Heal,// heal overtime
		Invincible,//cannot be attacked
		Max,
	}
	/// <summary>
	/// Display names indexed by Status. The first and last entries are blank, for None and Max.
	/// </summary>
	static string[] statusNames = new string[]{"",
		"定身",
		"加速",
		"减速",
		"眩晕",
		"灼烧",
		"攻击上升",
		"攻击下降",
		"冰冻",
		"沉默",
		"诅咒",
		"致盲",
		"护盾",
		"克隆",
		"召唤物",
		"冷却凝滞",
		"冷却加速",
		"中毒",
		"致死",
		"圣愈",
		"无敌",""};


	float[] status = new float[(int)Status.Max];
	public bool Has(Status s){
		// A status is active strictly before its expiry time.
		return status[(int)s]>Time.time;
	}
	public void Set(int s, float time){
		// A new time only extends and never shortens: setting 3s with 5s left keeps 5s.
		status[s]= Mathf.Max(status[s],time+Time.time);
	}
	public static string GetText(Status s){
		return statusNames[(int)s];
	}
}
