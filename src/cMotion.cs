/*
 * Moves a hero and runs its action scripts through two nested helpers that share the hero's
 * Animator, transform and HeroAttr, wired up in Start. Move walks the hero along the input axes
 * while the animator is in the Move state. Skill works through a space-separated command string
 * one token per step. Each frame, Update works out from the status flags whether Move may walk and
 * how fast, then updates Move before Skill. SetStatus feeds stun and silence scripts into Skill.
 */
using UnityEngine;
using System;

public class cMotion : Hero 
{

	class Move
	{
		/// <summary>
		/// Units per second for right (x), left (y), forward (z) and back (w), scaled by the axis
		/// value and rate.
		/// </summary>
		public Vector4 speed = new Vector4(2f,2f,4f,2f);
		public float rate = 1f;
		
		public float x;
		public float z;
		
		public Animator animator;
		public Transform transform;
		public static float CanMoveMinDis = 0.3f;
		
		public float lastFootstepTime;
		public bool enable = true;
		public HeroAttr attr;
		
		public void Update()
		{
			AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);

			animator.speed = rate;
			
			// Outside the Move state, a zero-volume footstep call silences the looping water
			// sound.
			if(animatorInfo.IsName("Base Layer.Move") == false)
			{
				cMusic.PlayFootstep(attr,0);
				return;
			}
			
			// A disabled mover feeds zero axes, so the blend tree settles to standing.
			animator.SetFloat("MoveX",enable ? x : 0);
			animator.SetFloat("MoveZ",enable ? z : 0);
			
			if(false == enable)
				return;
			
			if(CanMove(x,z))
			{
				// For example, x=-0.5 at rate 1.5 gives -0.5*2*1.5=-1.5, a leftward speed of 1.5
				// units per second.
				float speedX = x * (x >= 0 ? speed.x : speed.y) * rate;
				float speedZ = z * (z >= 0 ? speed.z : speed.w) * rate;

				Vector3 forward = transform.forward; 
				Vector3 right = transform.right;
				transform.position = transform.position + Time.deltaTime*(forward*speedZ + right*speedX);
				
				// A footstep plays at most every half second, at a volume equal to the input's
				// magnitude.
				if(Time.time - lastFootstepTime > 0.5f)
				{
					lastFootstepTime = Time.time;
					cMusic.PlayFootstep(attr,new Vector3(x,0,z).magnitude);
				}
			}
		}
		
		/// <summary>
		/// Probes one unit ahead from one unit above the feet; when worldSpace is non-zero, the
		/// probed point must also stay within w of the centre (x,y,z).
		/// </summary>
		public bool CanMove(float x,float z)
		{
			// Ray Check
			float checkDistance = 1f;
			Vector3 checkPos = transform.position + Vector3.up*checkDistance;
			Vector3 checkForward = transform.forward * z + transform.right * x;
			
			if(cHelper.RayCheck(checkPos,checkForward,checkDistance))
				return false;
			
			Vector4 world = cDefine.ins.worldSpace;
			
			if(world != Vector4.zero && Vector3.Distance(checkPos+checkForward*checkDistance, new Vector3(world.x,world.y,world.z)) > world.w)
				return false;
			
			return true;
		}
	}
	
	/// <summary>
	/// Runs a command such as "A6 T1 A-1": the first character of the current token picks the
	/// action, and Remove drops the token once it is done.
	/// </summary>
	class Skill
	{
		public Animator animator;
		public Transform transform;
		public HeroAttr attr;
		
		private float timeDelay;
		private string cmd = string.Empty;
		
		public bool cmdEmpty
		{
			get { return cmd.Length == 0; }
		}
		
		public void Update()
		{
			ResetMotionCheck();
		
			if(cmd.Length > 0)
			{
				// v reads the value that the A, T and M tokens carry.
				cString v = new cString(cmd);
				
				switch(cmd[0])
				{
				case 'A':
					animator.SetInteger("Motion",v.Int());
					Remove();
					break;
				// Arms the timer and prefixes 't', so following frames take the wait branch; "T1
				// A-1" becomes "tT1 A-1" and, once the time passes, "A-1".
				case 'T':
					timeDelay = Time.time + v.Float();
					cmd = 't' + cmd;
					break;
				case 't':
					// Returning leaves the token in place, which holds back the rest of the chain.
					if(Time.time <  timeDelay)
						return;
					Remove();
					break;
				case 'S':
					// The two characters after S name the bone, so "SLH,..." uses the left hand;
					// cSkill.Call receives the whole remaining string.
					cSkill.Call(cmd,attr,BonePos(string.Empty + cmd[1] + cmd[2]));
					Remove();
					break;
				// F does nothing itself; its job is in Cast, where it lets a new command replace a
				// running one.
				case 'F':
					Remove();
					break;
				case 'M':
					cMusic.PlayEvent(attr.gameObject, v.Int());
					Remove();
					break;
				default:
					Remove();
					break;
				}
			}
		}
		
		/// <summary>
		/// Once the animator is heading into a state tagged with the current Motion value (for
		/// example "12"), Motion returns to 0.
		/// </summary>
		void ResetMotionCheck()
		{
			int index = animator.GetInteger("Motion");
		
			switch(index)
			{
			case 0:
				break;
			default:
				if(animator.GetNextAnimatorStateInfo(0).IsTag(string.Empty + index))
				{
				 	animator.SetInteger("Motion",0);
				}
				break;
			}	
		}
		
		public bool Cast(string command)
		{
			// A busy skill refuses new commands unless they start with F, which overwrite the
			// current one.
			if(cmd.Length != 0 && command[0] != 'F')
				return false;
				
			cmd = command;
			
			// Turns on the spot to face attr.shootPos, keeping the hero's own height.
			transform.LookAt(new Vector3(attr.shootPos.x,transform.position.y,attr.shootPos.z));
			
			return true;
		}

		void Remove()
		{
			// Drops the current token and the spaces after it, so "A1  S..." becomes "S..."; a
			// last token leaves the string empty.
			int nextIndex = cmd.IndexOf(' ') + 1;
			
			if(nextIndex > 0)
			{
				while(nextIndex < cmd.Length && cmd[nextIndex] == ' ')
					nextIndex++;
				
				cmd = cmd.Remove(0,nextIndex);
			}
			else
			{
				cmd = string.Empty;
			}
		}
		
		public Transform BonePos(string s)
		{
			// Any unknown name falls back to the spine.
			HumanBodyBones n = HumanBodyBones.Spine;
			
			if(s == "LH") n = HumanBodyBones.LeftHand;
			else if(s == "RH") n = HumanBodyBones.RightHand;
			else if(s == "LF") n = HumanBodyBones.LeftFoot;
			else if(s == "RF") n = HumanBodyBones.RightFoot;
			else if(s == "body") n = HumanBodyBones.Spine;
			else if(s == "head") n = HumanBodyBones.Head;
			
			return animator.GetBoneTransform(n);
		}
	}

	Move move = new Move();
	Skill skill = new Skill();
	cStatus status = new cStatus();
	
	public void SetStatus(int s,float t)
	{
		// A dead hero takes no new status.
		if(attr.isDead)
			return;
		
		status.Set(s,t);
		
		switch((cStatus.Status)s)
		{
		case cStatus.Status.Dizzy:
			// Forces motion 12 for t seconds, then sets -1; the running command also stops walking
			// meanwhile.
			CallCast("F A12 T" + t + " A-1");
			break;
		case cStatus.Status.Silence:
			cMusic.PlayEvent(gameObject,10);
			// Cast past CallCast, which the Silence just set would refuse.
			skill.Cast("F A6 SLH,p54,t" + t + ",bind,c0 W");
			break;
		}
		
		attr.Print(" \n[00FFFF]" + cStatus.GetText((cStatus.Status)s),false,1,2);
	}
	
	public bool HasStatus(cStatus.Status s)
	{
		return status.Has(s);
	}
	
	public void CallMove(float horizontal, float vertical)
	{
		move.x = horizontal;
		move.z = vertical;
	}
	
	/// <summary>
	/// Facing follows the target only while no command runs, and the target is flattened to the
	/// hero's height.
	/// </summary>
	public void CallLookAt(Vector3 target)
	{
		if(false == skill.cmdEmpty)
			return;
	
		target.y = transform.position.y;
		transform.LookAt(target);
	}
	
	public bool CallCast(string command)
	{
		if(status.Has(cStatus.Status.Silence))
			return false;
		
		return skill.Cast(command);
	}
	
	public Transform BonePos(string s)
	{
		 return skill.BonePos(s);
	}
	
	public void CallEffect(string bonePos, int index, float time)
	{
		// The effect sits at the bone's origin, follows the bone and is destroyed after time
		// seconds.
		GameObject o = Instantiate(cDefine.ins.effects[index]) as GameObject;
		o.transform.parent = BonePos(bonePos);
		o.transform.localPosition = Vector3.zero;
		
		Destroy(o, time);
	}
	
	void Start()
	{
		skill.animator = move.animator = gameObject.GetComponent<Animator>();
		skill.transform = move.transform = transform;
		skill.attr = gameObject.GetComponent<HeroAttr>();
		move.attr = skill.attr;
	}
	
	void Update()
	{
		// Walking needs an empty command and none of Stay, Dizzy or Freeze.
		move.enable = skill.cmdEmpty 
					  && !status.Has(cStatus.Status.Stay)
					  && !status.Has(cStatus.Status.Dizzy)
					  && !status.Has(cStatus.Status.Freeze);
		
		// SpeedUp takes priority when both speed statuses are set.
		move.rate = status.Has(cStatus.Status.SpeedUp) ? 1.5f : status.Has(cStatus.Status.SpeedDown) ? 0.7f : 1f;

		// Move reads cmdEmpty before Skill consumes tokens, so a command that ends this frame
		// frees walking on the next one.
		move.Update();
		skill.Update();
	}
}
