using UnityEngine;

/// <summary>
/// Skill instance added by Call to a spawned effect. Call fills every field before Start runs, so
/// Start can rely on them.
/// </summary>
public class cSkill : MonoBehaviour {
    float s;//speed
	float r;//range
	float bt;//buffer time
	float d;//damage
	float dd;//damageDelay
	float dt;//damageDelayTime
	float h;//heal
	float hh;//healDelay
	float ht;//healDelayTime
	float repeat;//repeat attack time
	float summonTime;
	int b;//buffer
	int bm;//buffMovement
	int summon;

	string cmd;
	bool pin;
	HeroAttr attr;
	SkillAttr.Type skillType;

	enum ColliderType {
		Self,
		Floor,
		Air,
		Trigger,
	}
	ColliderType c = ColliderType.Trigger;//collider type
	Vector3 dir = Vector3.zero;

	void Start () {
		//initial position
		if(s>0){
			// A positive s makes a projectile that Update moves toward shootPos at s units per
			// second.
			dir = (attr.shootPos - transform.position).normalized * s;
		} else{
			// A zero or negative s places the effect once, at fraction -s of the way to shootPos.
			// For example, s=-0.5 puts it halfway and s=0 leaves it at the bone.
			Vector3 p = Vector3.Lerp(transform.position,attr.shootPos,Mathf.Clamp01(-s));
			if (c == ColliderType.Floor){
				Vector3 ground = cHelper.PosDownToFloor(p);
				// If snapping down leaves the point unchanged, snap it up to the floor instead.
				p = ground == p ? cHelper.PosUpToFloor(p) : ground;
			}
			transform.position = p;
		}

		//create collider
		if(c == ColliderType.Trigger&&r>0){
			SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
			sphere.radius = r;
			sphere.isTrigger = true;
		}

		//create tag
		if(cDefine.ins.skillTagEnabled){
			GameObject tag = Instantiate(cDefine.ins.tagObject,transform.position,Quaternion.identity) as GameObject;
			// The marker scales with the hit radius.
			tag.transform.localScale = new Vector3(r,r,r);
			tag.transform.parent = transform;
		}
		
		//set status
		if(bm>0&&bt>0) attr.motion.SetStatus(bm, bt);

		//create summon
		if(summon >= 0){
			GameObject sum = Instantiate(cDefine.ins.summons[summon],transform.position,transform.rotation) as GameObject;
			//initial ally
			HeroAttr hero = sum.GetComponent<HeroAttr>();
			if(hero){
				hero.target = attr.target;
				hero.team = attr.team;
			}
			//add to summon list
			ElfTown.ins.summonHeros.Add(sum);
			//summon time
			Destroy(sum,summonTime);
		}

		//passive 
		if(attr.PassiveSkillMagicPower()){
			d *= 1.5f;
			dd *= 1.5f;
		}

		//repeat cast for damage
		if(repeat>0)InvokeRepeating("StartHit",0f,repeat);
		//single cast
		else StartHit();
	}
	void Update(){
		if(s>0) UpdateSpeed();
	}
	void UpdateSpeed(){
		transform.position += Time.deltaTime*dir;
	}

	void OnTriggerEnter(Collider other){
		if(c == ColliderType.Trigger){
			HeroAttr enemy = other.gameObject.GetComponent<HeroAttr>();
			if(enemy){
				if(CheckAttack(enemy)||CheckHeal(enemy)){
					Hit(enemy);
					// Without pin the skill is removed 0.2s after its first valid hit. With pin it
					// keeps going and can hit more heroes.
					if(!pin) Destroy(gameObject,0.2f);
				}
			}
		}
	}
	void StartHit(){
		switch (c) {
		case ColliderType.Floor:
			//damage every hero near from center
			foreach(HeroAttr hero in HeroManager.ins.heros){
				// The radius check ignores height, because Hero.Distance flattens y.
				if(hero.Distance(transform.position)<r) Hit(hero);
			}
			break;
		case ColliderType.Air:
			//damage every hero near from center
			foreach(HeroAttr hero in HeroManager.ins.heros){
				if(hero.Distance(transform.position)<r) Hit(hero);
			}
			break;
		case ColliderType.Self:
			//damage self
			Hit(attr);
			break;
		}
	}
	bool CheckAttack(HeroAttr enemy){
		return (d>0||dd>0)&&enemy.team!=attr.team;
	}

	bool CheckHeal(HeroAttr enemy){
		return (h>0||hh>0)&&enemy.team==attr.team;
	}
	/// <summary>
	/// Same team is healed and any other team is damaged. Heals scale with the caster's MHP: h=0.2
	/// and MHP 500 give Hurt(-100).
	/// </summary>
	void Hit(HeroAttr enemy){
		//heal
		if(enemy.team== attr.team){
			bool pass = false;
			if(h>0){
				pass = true;
				enemy.Hurt(-(int)(h*attr.MHP),attr,true);
			}
			if(hh>0&&ht>0){
				pass = true;
				RepeatHurt.Call(enemy,-(int)(hh*attr.MHP),ht,attr);
			}
			//buffer
			if(pass){
				if(b>0&&bt>0) enemy.motion.SetStatus(b,bt);
			}
			
		}
		//damage
		else {

			bool pass = false;
			//passive
			bool defense = enemy.PassiveSkillMagicDefense(skillType);
			bool weak = enemy.PassiveSkillMagicWeak(skillType);

			//x0.5 or x2 or x1
			float rate = defense?0.5f:(weak?2f:1f);

			if(d>0){
				pass = true;
				enemy.Hurt((int)(d*attr.ATK*rate),attr,true);
			}
			if(dd>0&&dt>0){
				pass = true;
				RepeatHurt.Call(enemy,(int)(dd*attr.ATK*rate),dt,attr);
			}
			//buffer
			if(pass){
				if(b>0&&bt>0) enemy.motion.SetStatus(b,bt);
			}

			
		}
	}

	/// <summary>
	/// Builds a skill from comma-separated keyed parts such as ",p3,d1.5,r2". A missing key reads
	/// as 0.
	/// </summary>
	public static void Call(string cmd, HeroAttr attr, Transform bone){
		int p;//particle
		float x;

		cString c = new cString(cmd);
		c.Int("p",out p);
		// Without a p key the particle index is 0.
		GameObject effect = Instantiate(cDefine.ins.effects[p],bone.position,Quaternion.identity) as GameObject;
		cSkill skill = effect.AddComponent<cSkill>();
		skill.attr = attr;

		//add sound
		if(c.Int("m",out p)){
			cMusic.PlayEffect (attr.gameObject, p);
		}
		//create at bone, remember to remove cast method (no transform position)
		if(c.Int("bind",out p)){
			effect.transform.parent = bone;
		}
		//live time
		c.Float("t",out x);
		// t sets both the effect lifetime and the summon lifetime.
		Destroy(effect,x);
		skill.summonTime = x;
		//damage1
		c.Float("d",out x);
		skill.d = x;
		//damage1 time
		c.Float("dt",out x);
		skill.dt = x;
		//damage2
		c.Float("dd",out x);
		skill.dd = x;
		//heal
		c.Float("h",out x);
		skill.h = x;
		//heal time
		c.Float("ht",out x);
		skill.ht = x;
		//heal over time
		c.Float("hh",out x);
		skill.hh = x;
		//speed
		c.Float("s",out x);
		skill.s = x;
		//collider by type
		if(c.Int("c",out p)){
			switch(p){
			case 0:
				skill.c = ColliderType.Self;
				break;
			case 1:
				skill.c = ColliderType.Floor;
				break;
			case 2:
				skill.c = ColliderType.Air;
				break;
			}
		} 
		//collider by trigger
		else{
			skill.c = ColliderType.Trigger;
		}

		//ballistic missile
		skill.pin = c.Int("pin",out p);

		//collider radius
		c.Float("r",out x);
		skill.r = x;

		//particle size
		if(c.Float("pr",out x)){
			effect.transform.localScale = new Vector3(x,x,x);
		}

		//buffer
		c.Int("b",out p);
		skill.b = p;
		//move buffer
		c.Int("bm",out p);
		skill.bm = p;
		//buffer time
		c.Float("bt",out x);
		skill.bt = x;

		//repeat cast for damage interval time (eg,laser)
		c.Float("repeat",out x);
		skill.repeat = x;

		//cmd for next skill
		skill.cmd = c.Part("cmd");

		//get summon
		if(c.Int("summon",out p)){
			skill.summon = p;
		} else {
			skill.summon = -1;
		}

		//get skill type, not casting command skill type
		skill.skillType = attr.currentSkillType;

	}
}
