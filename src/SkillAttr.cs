using System;

/// <summary>
/// One row of cDefine.skills. cmd is the command script that HeroAttr.Cast hands to
/// cMotion.CallCast, for example "A3 SRH,p1,s8,d1.2,r0.5,t3".
/// </summary>
[Serializable]
public class SkillAttr {
	/// <summary>
	/// The element of a skill and the race of a hero, in the order of PassiveSkill's element groups,
	/// so that a type finds its passives by position.
	/// </summary>
	public enum Type{
		Fire,
		Ice,
		Electric,
		Light,
		Dark,
		Magic,
		Nature,
	}

	public int index;
	public Type type;
	public int star;
	public int layer;
	public float cd;
	public string cmd;
}
