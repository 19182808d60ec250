// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutines and the attributes the game uses. Only what the game, the example host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed object compares equal to null and tests false, as in Unity, while destruction,
	/// cloning, activation changes and coroutine scheduling are passed to Engine.
	/// </summary>
	public class Object
	{
		internal bool m_destroyed;
		string m_name = string.Empty;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object a_obj)
		{
			return !ReferenceEquals(a_obj, null) && !a_obj.m_destroyed;
		}

		public static bool operator ==(Object a_lhs, Object a_rhs)
		{
			bool lhsNull = ReferenceEquals(a_lhs, null) || a_lhs.m_destroyed;
			bool rhsNull = ReferenceEquals(a_rhs, null) || a_rhs.m_destroyed;
			if (lhsNull || rhsNull)
			{
				return lhsNull && rhsNull;
			}
			return ReferenceEquals(a_lhs, a_rhs);
		}

		public static bool operator !=(Object a_lhs, Object a_rhs)
		{
			return !(a_lhs == a_rhs);
		}

		public override bool Equals(object a_other) { return a_other is Object && this == (Object)a_other; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object a_obj)
		{
			if (a_obj)
			{
				Engine.DestroyLater(a_obj);
			}
		}

		public static void DestroyImmediate(Object a_obj)
		{
			if (a_obj)
			{
				Engine.DestroyNow(a_obj);
			}
		}

		public static void DontDestroyOnLoad(Object a_obj)
		{
			GameObject go = a_obj as GameObject ?? (a_obj as Component).gameObject;
			go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object a_original)
		{
			GameObject go = a_original as GameObject ?? (a_original as Component).gameObject;
			return Engine.Clone(a_original, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate(Object a_original, Vector3 a_position, Quaternion a_rotation)
		{
			return Engine.Clone(a_original, a_position, a_rotation);
		}

		/// <summary>
		/// Only Component types are found here, so asking for GameObject gives an empty array,
		/// while Unity's FindObjectsOfType also returns active GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type a_type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in Engine.Objects())
			{
				if (go.activeInHierarchy)
				{
					found.AddRange(go.ComponentsOf(a_type));
				}
			}
			Object[] result = (Object[])Array.CreateInstance(a_type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = found[i];
			}
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_isAsset;
		Transform m_transform;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
		/// in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string a_name)
		{
			name = a_name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		internal GameObject(string a_name, bool a_bare)
		{
			name = a_name;
		}

		internal void SetTransform(Transform a_transform)
		{
			m_transform = a_transform;
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return !m_destroyed;
			}
		}

		public void SetActive(bool a_value)
		{
			if (m_activeSelf == a_value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_activeSelf = a_value;
			if (wasActive != activeInHierarchy)
			{
				Engine.ActiveChanged(this, !wasActive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type a_type)
		{
			Component c = (Component)Activator.CreateInstance(a_type);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type a_type)
		{
			return m_components.Find(c => !c.m_destroyed && a_type.IsInstanceOfType(c));
		}

		internal List<Component> ComponentsOf(Type a_type)
		{
			return m_components.FindAll(c => !c.m_destroyed && a_type.IsInstanceOfType(c));
		}

		public Component[] GetComponentsInChildren(Type a_type)
		{
			List<Component> found = new List<Component>();
			Collect(this, a_type, found);
			return found.ToArray();
		}

		static void Collect(GameObject a_go, Type a_type, List<Component> a_found)
		{
			if (!a_go.activeInHierarchy)
			{
				return;
			}
			a_found.AddRange(a_go.ComponentsOf(a_type));
			foreach (Transform child in a_go.m_transform.m_children.ToArray())
			{
				Collect(child.m_gameObject, a_type, a_found);
			}
		}

		public void SendMessage(string a_methodName)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed)
				{
					Engine.Invoke((MonoBehaviour)c, a_methodName);
				}
			}
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string a_tag)
		{
			return Engine.Objects().FindAll(go => go.tag == a_tag && go.activeInHierarchy).ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type a_type) { return m_gameObject.GetComponent(a_type); }
		public Component[] GetComponentsInChildren(Type a_type) { return m_gameObject.GetComponentsInChildren(a_type); }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public AudioSource audio { get { return m_gameObject.audio; } }

		internal virtual Component CloneFor(GameObject a_go)
		{
			Component c = (Component)MemberwiseClone();
			c.m_gameObject = a_go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Engine.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_live;
		internal List<Coroutine> m_coroutines = new List<Coroutine>();

		internal override Component CloneFor(GameObject a_go)
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneFor(a_go);
			c.m_awoken = c.m_started = c.m_live = false;
			c.m_coroutines = new List<Coroutine>();
			return c;
		}

		public Coroutine StartCoroutine(IEnumerator a_routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, a_routine);
			m_coroutines.Add(c);
			Engine.AddCoroutine(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines)
			{
				c.m_done = true;
			}
			m_coroutines.Clear();
		}

		public static void print(object a_message)
		{
			Debug.Log(a_message);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float a_seconds)
		{
			m_seconds = a_seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal double m_waitUntil;
		internal Coroutine m_waitFor;
		internal int m_lastFrame = -1;
		internal bool m_done;

		internal Coroutine(MonoBehaviour a_owner, IEnumerator a_routine)
		{
			m_owner = a_owner;
			m_routine = a_routine;
		}

		internal bool Ready()
		{
			return m_lastFrame != Time.frameCount && Engine.s_time + 1e-5 >= m_waitUntil && (m_waitFor == null || m_waitFor.m_done);
		}

		internal void Step()
		{
			m_lastFrame = Time.frameCount;
			m_waitFor = null;
			bool more;
			try
			{
				more = m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.Report(e);
				more = false;
			}
			if (!more)
			{
				m_done = true;
				m_owner.m_coroutines.Remove(this);
				return;
			}
			object current = m_routine.Current;
			if (current is WaitForSeconds)
			{
				m_waitUntil = Engine.s_time + ((WaitForSeconds)current).m_seconds;
			}
			else if (current is Coroutine)
			{
				m_waitFor = (Coroutine)current;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
