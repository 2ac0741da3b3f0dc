/*
 * Plays sound through a static instance set in Start. Effect and event clips are looked up by
 * index and played one-shot on the target's AudioSource, which is added if missing. The
 * environment track is chosen from the saved star. Footsteps depend on the tag of the ground
 * below, with water using a looping source that InitFootStep creates.
 */
using UnityEngine;

public class cMusic : MonoBehaviour 
{
	static cMusic ins;
	
	public AudioClip[] effects;
	public AudioClip[] events;
	public AudioClip[] environments;
	
	public AudioClip footstepWater;
	public AudioClip[] footstepWood;
	public AudioClip[] footstepNormal;

	// Use this for initialization
	void Start () 
	{
		ins = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public static void PlayEffect(GameObject go, int index)
	{
		// An index past the end plays nothing.
		if(index < ins.effects.Length)
			Play(go,ins.effects[index]);
	}
	
	public static void PlayEvent(GameObject go, int index)
	{
		if(index < ins.events.Length)
			Play(go,ins.events[index]);
	}

	public static void Play(GameObject go, AudioClip clip)
	{
		Play(go,clip,1f);
	}

	public static void Play(GameObject go, AudioClip clip, float volume)
	{
		// InitFootStep adds a plain source before the water loop, so one-shots here go to that
		// first one.
		AudioSource a = go.GetComponent<AudioSource>();
		
		if(!a)
			a = go.AddComponent<AudioSource>();
		
		a.PlayOneShot(clip,volume);
	}
	
	public static void PlayEnvironment()
	{
		// Stars 1–5 pick a fifth of the list each; with 10 clips, star 2 gives indices 2..3.
		// Higher stars draw from the whole list.
		int sStar = cSave.ins.star <= 5 ? (int)((cSave.ins.star-1)/5f * ins.environments.Length) : 0;
		int eStar = cSave.ins.star <= 5 ? (int)(cSave.ins.star/5f * ins.environments.Length) : ins.environments.Length;
		
		int index = Random.Range(sStar,eStar);

		ins.PlayEnvironment(ins.environments[index]);
	}
	
	void PlayEnvironment(AudioClip clip)
	{
		// The environment track plays on the cMusic object's own AudioSource.
		ins.audio.clip = clip;
		ins.audio.Play();
	}

	public static void PlayFootstep(HeroAttr attr, float volume)
	{		
		RaycastHit hit;
		
		// Looks straight down from half a unit above the feet, only at scene colliders; with no
		// hit, nothing changes.
		if(Physics.Raycast(attr.transform.position + Vector3.up*0.5f,
						   -Vector3.up,out hit,Mathf.Infinity,(int)cDefine.ins.sceneLayer))
		{
			string name = hit.collider.tag.ToLower();

			// On water the loop plays at volume/1.5, so full input gives about 0.67; elsewhere it
			// is muted.
			attr.footstepAudioWater.volume = name == "water" && attr.footstepAudioWater ? volume/1.5f : 0;
				
			// Water gets no one-shot step; only its loop sounds.
			if (name == "wood")
			{
				Play(attr.gameObject, ins.footstepWood[Random.Range(0,ins.footstepWood.Length)], volume);
			}
			else if (name != "water")
			{
				Play(attr.gameObject, ins.footstepNormal[Random.Range(0,ins.footstepNormal.Length)], volume);
			}
		}
	}

	/// <summary>
	/// Must run before the first PlayFootstep, which writes footstepAudioWater; the loop starts
	/// silent and keeps playing.
	/// </summary>
	public static void InitFootStep(HeroAttr attr)
	{
		attr.gameObject.AddComponent<AudioSource>();
		attr.footstepAudioWater = attr.gameObject.AddComponent<AudioSource>();
		attr.footstepAudioWater.clip = ins.footstepWater;
		attr.footstepAudioWater.volume = 0;
		attr.footstepAudioWater.loop = true;
		attr.footstepAudioWater.Play();
	}
}
