// Stand-in for the Unity engine (UnityEngine): camera, renderer, audio and animator components. It
// draws nothing and plays no sound: each play is recorded in Host.sounds. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The first active camera tagged "MainCamera".
		public static Camera main
		{
			get { return Host.components.OfType<Camera>().FirstOrDefault(c => c.live && c.tag == "MainCamera"); }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play() { PlayOneShot(clip, volume); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Host.sounds.Add(clip.name + " on " + name); }
	}

	public struct AnimatorStateInfo
	{
		internal string stateName, stateTag;

		public bool IsName(string name) { return name == stateName; }
		public bool IsTag(string tag) { return tag == stateTag; }
	}

	// Its plain state: after each frame's scripts a non-zero "Motion" becomes the next state's tag and
	// plays for a second; "Base Layer.Move" is the current state while no motion plays.
	public class Animator : Behaviour
	{
		public float speed = 1;
		Dictionary<string, float> parameters = new Dictionary<string, float>();
		Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();
		int next, playing;
		float playingUntil;

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		public int GetInteger(string name)
		{
			float value;
			parameters.TryGetValue(name, out value);
			return (int)value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = playing == 0 ? "Base Layer.Move" : "Base Layer." + playing };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateTag = next == 0 ? "" : "" + next };
		}

		// A child transform for each bone, at a fixed height.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			Transform bone;
			if (!bones.TryGetValue(humanBoneId, out bone))
			{
				bone = new GameObject(humanBoneId.ToString()).transform;
				bone.parent = transform;
				bone.localPosition = new Vector3(0, humanBoneId == HumanBodyBones.Head ? 1.6f : humanBoneId == HumanBodyBones.Spine ? 1.2f : humanBoneId.ToString().EndsWith("Hand") ? 1f : 0.1f, 0);
				bones[humanBoneId] = bone;
			}
			return bone;
		}

		internal void Step()
		{
			next = GetInteger("Motion");
			if (next != 0)
			{
				playing = next;
				playingUntil = Time.time + 1;
			}
			else if (Time.time >= playingUntil)
				playing = 0;
		}
	}
}
