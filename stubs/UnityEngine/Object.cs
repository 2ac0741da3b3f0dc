// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and scripts, run by
// Host the way the engine runs them. Written from the game's callers; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// False when null or destroyed.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and any other Object throws
			// InvalidCastException; Unity also copies a component together with its object and
			// returns the copied component.
			GameObject o = (GameObject)original;
			return Instantiate(o, o.transform.position, o.transform.rotation);
		}

		// A copy of the whole object, active: each component is a new instance with its public fields
		// copied; private fields keep their initialisers.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// The copy is always active here; Unity's copy keeps the original's active flag, so an
			// inactive original gives an inactive copy.
			copy.SetActive(true);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = parent != null && original.active;
			copy.layer = original.layer;
			copy.tag = original.tag;
			copy.transform.parent = parent;
			foreach (Component c in original.components)
			{
				Component made = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType()));
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = f.GetValue(c);
					if (value is Array)
						value = ((Array)value).Clone();
					else if (value is IList && value.GetType().IsGenericType)
						value = Activator.CreateInstance(value.GetType(), value);
					f.SetValue(made, value);
				}
			}
			foreach (Transform child in original.transform.children.ToArray())
				Copy(child.gameObject, copy.transform);
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Host.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
	}

	public sealed class GameObject : Object
	{
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag not defined
		/// in the project is set.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			// Only Awake is sent here, to scripts not yet awoken; Unity also sends OnEnable and
			// OnDisable when activation changes, and this stub never calls them.
			Host.Wake();
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		// Null public List and array fields get empty ones, as Unity's serializer gives them.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = (T)Attach(new T());
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			Host.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && c) return (T)c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (activeInHierarchy)
			{
				foreach (Component c in components)
					if (c is T) found.Add((T)c);
				foreach (Transform child in transform.children)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		internal bool live { get { return this && gameObject.activeInHierarchy; } }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Relative to the parent's position; the rotation is the world's.
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform != null ? value - parentTransform.position : value; }
		}

		// Setting it keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.magnitude < 1e-5f) return;
			rotation = Quaternion.Euler((float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}

		public void Rotate(Vector3 euler) { rotation = rotation * Quaternion.Euler(euler); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal bool runs { get { return awoken && enabled && live; } }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			foreach (Host.Invocation v in Host.invokes)
				if (v.target == this) v.done = true;
		}

		// Calls a message by name, private methods included; what it throws goes to standard error.
		internal void Send(string message, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) return;
			try
			{
				m.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
