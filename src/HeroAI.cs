using UnityEngine;
using System.Collections.Generic;


public class HeroAI : Hero {
	public enum AIStep{
		Seek,
		Attack,
		Back,
		None,
	}

	public static float SeekDelay = 0.5f;
	public static float AttackDelay = 1.5f;
	public static float AttackBack = 0.3f;
	public static float BodyHeight = 1.2f;

	public static float BackRange = 2;
	public static float DisNear = 0.5f;
	public static float DisMidFire = 5f;
	public static float DisFarSeek = 17f;
	public static float DisFarBack = 25f;

	/// <summary>
	/// Assign through aiStep so that pending invokes get cancelled.
	/// </summary>
	public AIStep _aiStep;

	public AIStep aiStep{
		get{return _aiStep;}
		set{ChangeStep(value);}
	}
	public float disToTarget{get{
			return attr.target? Distance(transform.position,attr.target.transform.position):float.MaxValue;
		}}
	public float disToBornPos{get{
			return Distance(transform.position,attr.bornPos);
		}}
	public float disTargetToBornPos{get{
			return Distance(attr.target.transform.position,attr.bornPos);
		}}

	void Start () {
		aiStep = AIStep.Seek;
	}
	void Update () {
		if(attr.isDead&&aiStep!=AIStep.None) aiStep = AIStep.None;
	}

	void ChangeStep(AIStep newStep){
		// Clears the previous step's invokes, so only one loop runs at a time.
		CancelInvoke();

		switch(newStep){
		case AIStep.Seek:
			attr.motion.CallMove(0,0);
			attr.target = null;
			Invoke("InvokeSeekTarget",SeekDelay);
			break;
		case AIStep.Attack:
			Invoke("InvokeAttack",AttackDelay);
			break;
		case AIStep.Back:
			InvokeRepeating("RepeatBack",0.2f,AttackBack);
			break;
		}
		_aiStep = newStep;
	}

	void InvokeSeekTarget(){
		//get target
		List<HeroAttr> heros = HeroManager.ins.heros;

		//random get lest one
		HeroAttr randomHero = heros[Random.Range (0, heros.Count)];
		//available
		bool aTarget = Vector3.Distance(randomHero.transform.position,transform.position)<DisFarSeek;
		if(aTarget && !randomHero.isDead && randomHero.team != attr.team){
			//find target, attack
			attr.target = randomHero;
			aiStep = AIStep.Attack;
		} else {
			//other random behavor
			switch(Random.Range(0,5)){
			case 1:
				attr.motion.CallCast("A"+(14+Random.Range(0,3))); 
				break;
			case 2:
				//random move in near born area
				float rx = Random.Range (-DisMidFire/2, DisMidFire/2);
				float rz = Random.Range (-DisMidFire/2, DisMidFire/2);
				attr.motion.CallLookAt(attr.bornPos+new Vector3(rx,0,rz));
				attr.motion.CallMove(0,1);
				break;
				default:
				//seek
				attr.motion.CallMove(0,0);
				break;
			}
			Invoke("InvokeSeekTarget", Random.Range(0.7f,1.3f)* SeekDelay);
		}
	}

	void InvokeAttack(){
		//check target first, is null or dead or runaway?
		bool invaildTarget = (!attr.target|| attr.target.attr.isDead);
		// Gives up if either this hero or the target is farther than DisFarBack from the born
		// position. A target that is gone has no position.
		bool runAway = !invaildTarget && (disTargetToBornPos>DisFarBack||disToBornPos>DisFarBack);
		if(invaildTarget || runAway) {aiStep = AIStep.Back;return;}
		//check distance
		float dis = disToTarget;
		//add weight
		int disLevel = dis<DisNear?0:dis<DisMidFire?1:dis<DisFarSeek? 2: 3;
		int weightNear = disLevel*disLevel;
		int weightFar = (3-disLevel)*(3-disLevel);
		int weightW = 5;
		int weightS = 5;
		int weightFire = disLevel==3?0: disLevel==2?1:disLevel==1? 2: 0;

		int forward = Random.Range(0,weightNear+weightFar+weightW+weightS+weightFire);
		int horizontal = Random.Range(0,weightNear+weightFar+weightW+weightS+weightFire);

		float x = 0;
		float z = 0;
		// The weights are bands, one after the other, of the forward roll; the horizontal roll adds
		// a side step to a step forward or back when it falls in the W or S band.
		int endFar = weightNear+weightFar;
		int endW = endFar+weightW;
		int endS = endW+weightS;
		if(forward<weightNear){
			z = 1f;
			x = horizontal>=endFar? horizontal<endW?1: horizontal<endS?-1:0 : 0;

		} else if(forward<endFar){
			z = -1f;
			x = horizontal>=endFar? horizontal<endW?1: horizontal<endS?-1:0 : 0;

		} else if(forward<endW){
			x = 1f;
		} else if(forward<endS){
			x = -1f;
		}else{
			// Aims 0.72 units above the target's feet.
			attr.shootPos = attr.target.transform.position+0.6f*BodyHeight*Vector3.up;
			attr.Cast();
		}
		attr.motion.CallMove(x,z);
		attr.motion.CallLookAt(attr.target.transform.position);

		
		Invoke("InvokeAttack",Random.Range(0.7f,1.3f)* AttackDelay);
	}

	void RepeatBack(){
		//check distance
		if(disToBornPos<BackRange){
			//seek
			aiStep = AIStep.Seek;
			return;
		}
		attr.motion.CallLookAt(attr.bornPos);
		attr.motion.CallMove(0,1);
	}

	//overide distance function
	float Distance(Vector3 a, Vector3 b){
		a.y = 0;	b.y = 0;
		return Vector3.Distance(a,b);
	}

}
