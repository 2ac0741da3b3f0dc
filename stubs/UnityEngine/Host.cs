// Stand-in for the Unity engine (UnityEngine): Host is not Unity's; it is the player loop that runs
// the scripts (frames, levels, input), as small as the start and the tests need. Input,
// Application and PlayerPrefs are the engine's calls that the scripts make on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, repeat;
			public bool done;
		}

		// The levels' builders, by build index.
		public static Action[] levels;
		// Each sound played, as "clip on object".
		public static List<string> sounds = new List<string>();
		public static bool quit;

		internal static List<Component> components = new List<Component>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static int levelToLoad = -1;

		// Awake for each script whose object is now active in the hierarchy.
		internal static void Wake()
		{
			for (int i = 0; i < components.Count; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null && !b.awoken && b.live)
				{
					b.awoken = true;
					b.Send("Awake");
				}
			}
		}

		static void Send(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && b.runs) b.Send(message);
			}
		}

		// One frame of 1/30 s, in Unity's order.
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			for (int i = 0; i < components.Count; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null && !b.started && b.runs)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			Send("Update");
			foreach (Invocation v in invokes.ToArray())
			{
				if (v.done || v.time > Time.time) continue;
				v.done = v.repeat <= 0 || !v.target;
				v.time += v.repeat;
				if (v.target) v.target.Send(v.method);
			}
			invokes.RemoveAll(v => v.done);
			foreach (SphereCollider s in components.OfType<SphereCollider>().ToArray())
				if (s.isTrigger && s.live) s.CheckTriggers();
			Send("LateUpdate");
			foreach (Animator a in components.OfType<Animator>().ToArray())
				if (a.live) a.Step();
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
			{
				if (d.Value > Time.time) continue;
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			Input.keys.Clear();
			Input.mouse = Vector3.zero;
			Input.rightButton = false;
			if (levelToLoad >= 0) Load(levelToLoad);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray())
					DestroyNow(c);
				g.transform.parent = null;
				g.destroyed = true;
				return;
			}
			Component component = (Component)o;
			component.destroyed = true;
			component.gameObject.components.Remove(component);
			components.Remove(component);
			MonoBehaviour b = component as MonoBehaviour;
			if (b != null && b.awoken) b.Send("OnDestroy");
		}

		static void DestroyAll()
		{
			foreach (Transform t in components.OfType<Transform>().ToArray())
				if (t.parent == null) DestroyNow(t.gameObject);
		}

		// Destroys the objects of the current level, then builds the given one.
		public static void Load(int level)
		{
			levelToLoad = -1;
			DestroyAll();
			levels[level]();
		}

		// Clears the world, between tests.
		public static void Clear()
		{
			DestroyAll();
			invokes.Clear();
			doomed.Clear();
			sounds.Clear();
			quit = false;
			levelToLoad = -1;
		}

		// Input for the next frame, cleared after it.
		public static void Press(params KeyCode[] keys) { Input.keys.AddRange(keys); }

		public static void Mouse(float dx, float dy, float wheel)
		{
			Input.rightButton = true;
			Input.mouse = new Vector3(dx, dy, wheel);
		}
	}

	public static class Input
	{
		internal static List<KeyCode> keys = new List<KeyCode>();
		internal static bool rightButton;
		internal static Vector3 mouse;

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 1 && rightButton; }

		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse X" ? mouse.x : axisName == "Mouse Y" ? mouse.y : axisName == "Mouse ScrollWheel" ? mouse.z : 0;
		}
	}

	public static class Application
	{
		public static void Quit() { Host.quit = true; }
		public static void LoadLevelAsync(int index) { Host.levelToLoad = index; }
	}

	// Kept in a plain text file in the current folder, one "key=value" a line.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}
}
