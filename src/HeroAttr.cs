using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hero's attributes: set in the prefab, then filled at Start. Joins HeroManager.heros while it
/// lives.
/// </summary>
public class HeroAttr : Hero {
	public int index;
	public int star = 1;
	public SkillAttr.Type type;
	public int team;
	public PassiveSkill passive;
	public int baseHP = 100;
	public int baseATK = 10;

	[HideInInspector]
	public int level = 1;
	[HideInInspector]
	public int HP;
	[HideInInspector]
	public int MHP;
	[HideInInspector]
	public int ATK;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public bool needSave;
	[HideInInspector]
	public bool isDead;
	[HideInInspector]
	public HeroAttr target;
	[HideInInspector]
	public Vector3 bornPos;
	[HideInInspector]
	public Vector3 shootPos;
	[HideInInspector]
	public AudioSource footstepAudioWater;
	[HideInInspector]
	public SkillAttr.Type currentSkillType;
	[HideInInspector]
	public List<SkillAttr> skills = new List<SkillAttr>();
	[HideInInspector]
	public float[] skillCDs;

	cMotion _motion;
	[HideInInspector]
	public cMotion motion{
		get{
			if(!_motion){
				_motion = gameObject.GetComponent<cMotion>();
			}
			return _motion;
		}
	}

	void Start () {
		bornPos = transform.position;
		HeroManager.ins.heros.Add(this);
		if(isPlayer){
			HeroManager.ins.player = this;
			// The prefabs are shared with the enemies, whose teams are 0 and up.
			team = -1;
			gameObject.AddComponent<cCamera>();
		}
		// -1 means no saved level.
		int savedLevel = needSave ? cSave.ins.GetHeroLevel(index) : -1;
		if(savedLevel>=0){
			level = savedLevel;
		}
		UpdateAttr();
		HP = MHP;
		cDefine.ins.FillSkills(this);
		cMusic.InitFootStep(this);
	}

	void OnDestroy () {
		HeroManager.ins.heros.Remove(this);
	}

	void Update () {
		if(!isPlayer) return;
		cDefine.ins.uiHP.value = (float)HP/MHP;
		cDefine.ins.uiHPLabel.text = HP + "/" + MHP;
		cDefine.ins.uiNameLabel.text = name;
		cDefine.ins.uiGamePointLabel.text = ElfTown.ins.gamePoint + "/" + ElfTown.ins.compeletePoint;
	}

	/// <summary>
	/// Each level past the first adds a tenth of the base; HP20 and HP30, ATK20 and ATK30 add 20% and
	/// 30%.
	/// </summary>
	void UpdateAttr(){
		MHP = baseHP*(9+level)*(passive==PassiveSkill.HP20?120:passive==PassiveSkill.HP30?130:100)/1000;
		ATK = baseATK*(9+level)*(passive==PassiveSkill.ATK20?120:passive==PassiveSkill.ATK30?130:100)/1000;
	}

	public void LevelUP(){
		level++;
		UpdateAttr();
		if(needSave) cSave.ins.SetHeroLevel(index,level);
	}

	/// <summary>
	/// Casts the ready skill with the longest cooldown. The skills are sorted by ascending cooldown.
	/// </summary>
	public void Cast(){
		for(int i=skills.Count-1;i>=0;i--){
			if(skillCDs[i]>Time.time) continue;
			if(motion.CallCast(skills[i].cmd)){
				skillCDs[i] = Time.time+skills[i].cd;
				currentSkillType = skills[i].type;
			}
			return;
		}
	}

	/// <summary>
	/// A negative amount heals. DEF30 and DEF50 cut damage by 30% and 50%. A hero dies once, at 0 HP.
	/// </summary>
	public void Hurt(int amount, HeroAttr from, bool print){
		if(isDead) return;
		if(amount>0){
			amount = amount*(passive==PassiveSkill.DEF30?70:passive==PassiveSkill.DEF50?50:100)/100;
		}
		HP = Mathf.Clamp(HP-amount,0,MHP);
		if(print) Print((-amount).ToString(),true,1,1);
		if(HP>0) return;

		isDead = true;
		motion.CallMove(0,0);
		if(HeroManager.ins.player && team!=HeroManager.ins.player.team) ElfTown.ins.CallGamePointUp(this);
		if(isPlayer) ElfTown.ins.CallFightFinish(false);
	}

	//passive, by the position of the type's group in PassiveSkill
	public bool PassiveSkillMagicPower(){
		return passive == PassiveSkill.Fire+3*(int)currentSkillType;
	}
	public bool PassiveSkillMagicDefense(SkillAttr.Type skillType){
		return passive == PassiveSkill.DefFire+3*(int)skillType;
	}
	public bool PassiveSkillMagicWeak(SkillAttr.Type skillType){
		return passive == PassiveSkill.FireWeak+3*(int)skillType;
	}

	/// <summary>
	/// Floating text under cDefine.uiRoot, scaled by size and removed after the given seconds.
	/// </summary>
	public void Print(string text, bool english, float size, float seconds){
		GameObject o = Instantiate(english?cDefine.ins.uiTweenTextEnglishPrefeb:cDefine.ins.uiTweenTextChinesePrefeb) as GameObject;
		o.transform.parent = cDefine.ins.uiRoot;
		o.transform.localScale = size*Vector3.one;
		o.GetComponent<UILabel>().text = text;
		Destroy(o,seconds);
	}
}
