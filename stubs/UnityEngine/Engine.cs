// Stand-in for the Unity engine's player loop and its static services (Time, Input, Screen, Application,
// PlayerPrefs, Debug, SystemInfo). Engine is the host's side: it registers scenes, steps frames and feeds
// input; it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Object> s_pendingDestroy = new List<Object>();
		static List<MonoBehaviour> s_pendingAwake;
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_pendingLevel;
		internal static double s_time;
		internal static int s_frame;

		public static readonly List<string> Lines = new List<string>();
		public static bool InternetReachable = true;

		internal static List<GameObject> Objects() { return s_objects; }

		public static void RegisterScene(string a_name, Action a_build)
		{
			s_scenes[a_name] = a_build;
		}

		public static void Print(string a_line)
		{
			Lines.Add(a_line);
			Console.WriteLine(a_line);
		}

		internal static void Report(Exception a_e)
		{
			if (a_e is TargetInvocationException && a_e.InnerException != null)
			{
				a_e = a_e.InnerException;
			}
			Debug.LogError(a_e.GetType().Name + ": " + a_e.Message + "\n" + a_e.StackTrace);
		}

		// Puts a finger on the screen (a_fingers 1 or 2) at a pixel, or lifts it (0).
		public static void Touch(int a_fingers, Vector3 a_position)
		{
			Input.s_hostFingers = a_fingers;
			Input.mousePosition = a_position;
		}

		// Marks an object and its children as an asset (a prefab): kept out of the scene and its life cycle.
		public static GameObject MakeAsset(GameObject a_go)
		{
			a_go.m_isAsset = true;
			s_objects.Remove(a_go);
			foreach (Transform child in a_go.transform.m_children)
			{
				MakeAsset(child.gameObject);
			}
			return a_go;
		}

		internal static void Register(GameObject a_go)
		{
			s_objects.Add(a_go);
		}

		internal static void Added(Component a_c)
		{
			MonoBehaviour mb = a_c as MonoBehaviour;
			if (mb == null || a_c.gameObject.m_isAsset)
			{
				return;
			}
			s_behaviours.Add(mb);
			if (s_pendingAwake != null)
			{
				s_pendingAwake.Add(mb);
			}
			else
			{
				Wake(mb);
			}
		}

		static void Wake(MonoBehaviour a_mb)
		{
			if (a_mb.m_destroyed || a_mb.gameObject.m_isAsset || !a_mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!a_mb.m_awoken)
			{
				a_mb.m_awoken = true;
				Invoke(a_mb, "Awake");
			}
			if (!a_mb.m_live && a_mb.enabled && a_mb.gameObject.activeInHierarchy && !a_mb.m_destroyed)
			{
				a_mb.m_live = true;
				Invoke(a_mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour a_mb)
		{
			if (a_mb.m_live)
			{
				a_mb.m_live = false;
				Invoke(a_mb, "OnDisable");
			}
		}

		static void Hierarchy(GameObject a_go, List<GameObject> a_list)
		{
			a_list.Add(a_go);
			foreach (Transform child in a_go.transform.m_children.ToArray())
			{
				Hierarchy(child.gameObject, a_list);
			}
		}

		static List<MonoBehaviour> Behaviours(GameObject a_root)
		{
			List<GameObject> gos = new List<GameObject>();
			Hierarchy(a_root, gos);
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in gos)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (c is MonoBehaviour && !c.m_destroyed)
					{
						result.Add((MonoBehaviour)c);
					}
				}
			}
			return result;
		}

		internal static void ActiveChanged(GameObject a_go, bool a_nowActive)
		{
			if (a_go.m_isAsset)
			{
				return;
			}
			foreach (MonoBehaviour mb in Behaviours(a_go))
			{
				if (!mb.gameObject.activeInHierarchy && a_nowActive)
				{
					continue;
				}
				if (a_nowActive)
				{
					Wake(mb);
				}
				else
				{
					mb.StopAllCoroutines();
					Sleep(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour a_b)
		{
			MonoBehaviour mb = a_b as MonoBehaviour;
			if (mb == null || !mb.m_awoken)
			{
				return;
			}
			if (mb.enabled)
			{
				Wake(mb);
			}
			else
			{
				Sleep(mb);
			}
		}

		internal static void AddCoroutine(Coroutine a_c)
		{
			s_coroutines.Add(a_c);
		}

		internal static object Invoke(MonoBehaviour a_mb, string a_method)
		{
			return InvokeWith(a_mb, a_method, null);
		}

		// Calls a message by name, private too; with a_arg, the one-parameter form.
		internal static object InvokeWith(MonoBehaviour a_mb, string a_method, object a_arg)
		{
			Type type = a_mb.GetType();
			string key = type.FullName + "." + a_method + (a_arg == null ? "" : "/1");
			MethodInfo method;
			if (!s_methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == a_method && m.GetParameters().Length == (a_arg == null ? 0 : 1))
						{
							method = m;
						}
					}
				}
				s_methods[key] = method;
			}
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(a_mb, a_arg == null ? null : new object[] { a_arg });
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		internal static void DestroyLater(Object a_obj)
		{
			if (!s_pendingDestroy.Contains(a_obj))
			{
				s_pendingDestroy.Add(a_obj);
			}
		}

		internal static void DestroyNow(Object a_obj)
		{
			if (a_obj.m_destroyed)
			{
				return;
			}
			GameObject go = a_obj as GameObject;
			if (go == null)
			{
				Component c = (Component)a_obj;
				if (c is MonoBehaviour)
				{
					Finish((MonoBehaviour)c);
				}
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
				return;
			}
			foreach (MonoBehaviour mb in Behaviours(go))
			{
				Finish(mb);
			}
			List<GameObject> gos = new List<GameObject>();
			Hierarchy(go, gos);
			if (go.transform.m_parent != null)
			{
				go.transform.m_parent.m_children.Remove(go.transform);
			}
			foreach (GameObject g in gos)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components)
				{
					c.m_destroyed = true;
				}
				s_objects.Remove(g);
			}
		}

		static void Finish(MonoBehaviour a_mb)
		{
			a_mb.StopAllCoroutines();
			Sleep(a_mb);
			if (a_mb.m_awoken)
			{
				Invoke(a_mb, "OnDestroy");
			}
			a_mb.m_destroyed = true;
		}

		internal static Object Clone(Object a_original, Vector3 a_position, Quaternion a_rotation)
		{
			GameObject source = a_original as GameObject ?? ((Component)a_original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> clones = new List<Component>();
			GameObject root = CloneTree(source, map, clones);
			foreach (Component c in clones)
			{
				Repoint(c, map);
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = a_position;
			root.transform.localRotation = a_rotation;
			foreach (Component c in clones)
			{
				Added(c);
			}
			return (Object)map[a_original];
		}

		static GameObject CloneTree(GameObject a_source, Dictionary<object, object> a_map, List<Component> a_clones)
		{
			GameObject go = new GameObject(a_source.name, true);
			go.tag = a_source.tag;
			go.layer = a_source.layer;
			go.m_activeSelf = a_source.m_activeSelf;
			a_map[a_source] = go;
			foreach (Component c in a_source.m_components)
			{
				Component clone = c.CloneFor(go);
				a_map[c] = clone;
				go.m_components.Add(clone);
				a_clones.Add(clone);
				if (clone is Transform)
				{
					go.SetTransform((Transform)clone);
				}
			}
			s_objects.Add(go);
			foreach (Transform child in a_source.transform.m_children)
			{
				GameObject childClone = CloneTree(child.gameObject, a_map, a_clones);
				childClone.transform.m_parent = go.transform;
				go.transform.m_children.Add(childClone.transform);
			}
			return go;
		}

		static void Repoint(Component a_c, Dictionary<object, object> a_map)
		{
			for (Type t = a_c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType.Namespace == "UnityEngine" && !f.IsPublic)
					{
						continue;
					}
					object value = f.GetValue(a_c);
					object mapped;
					if (value is Object && a_map.TryGetValue(value, out mapped))
					{
						f.SetValue(a_c, mapped);
					}
					else if (value is Array)
					{
						Array copy = (Array)((Array)value).Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							object item = copy.GetValue(i);
							if (item is Object && a_map.TryGetValue(item, out mapped))
							{
								copy.SetValue(mapped, i);
							}
						}
						f.SetValue(a_c, copy);
					}
					else if (value is IList && value.GetType().IsGenericType)
					{
						IList copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in (IList)value)
						{
							copy.Add(item is Object && a_map.TryGetValue(item, out mapped) ? mapped : item);
						}
						f.SetValue(a_c, copy);
					}
				}
			}
		}

		// Destroys every object, as when the application quits, and clears the frame, the clock, the
		// input, PlayerPrefs with its file and the printed lines.
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.transform.m_parent == null)
				{
					DestroyNow(go);
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			s_pendingLevel = null;
			s_time = 0;
			s_frame = 0;
			Time.deltaTime = 0;
			Application.loadedLevelName = string.Empty;
			Input.s_hostFingers = Input.s_fingers = Input.s_lastFingers = 0;
			InternetReachable = true;
			AudioSource.s_playing.Clear();
			Physics.Reset();
			PlayerPrefs.DeleteAll();
			Lines.Clear();
		}

		internal static void RequestLevel(string a_name)
		{
			s_pendingLevel = a_name;
		}

		// Loads a registered scene at once: everything not kept by DontDestroyOnLoad goes, then the scene
		// is built and its objects get Awake and OnEnable.
		public static void LoadScene(string a_name)
		{
			Action build;
			if (!s_scenes.TryGetValue(a_name, out build))
			{
				Debug.LogError("Level '" + a_name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = a_name;
			s_pendingAwake = new List<MonoBehaviour>();
			try
			{
				build();
			}
			finally
			{
				List<MonoBehaviour> pending = s_pendingAwake;
				s_pendingAwake = null;
				foreach (MonoBehaviour mb in pending)
				{
					Wake(mb);
				}
			}
		}

		// Runs one frame of a_deltaTime seconds.
		public static void Step(float a_deltaTime)
		{
			s_frame++;
			Time.deltaTime = a_deltaTime;
			s_time += a_deltaTime;
			Input.s_lastFingers = Input.s_fingers;
			Input.s_fingers = Input.s_hostFingers;

			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_live && !mb.m_started && !mb.m_destroyed)
				{
					mb.m_started = true;
					IEnumerator routine = Invoke(mb, "Start") as IEnumerator;
					if (routine != null)
					{
						mb.StartCoroutine(routine);
					}
				}
			}

			// Physics advances once per frame by the whole frame time, while Unity steps physics
			// in fixed steps, which can be none or several per frame. Step calls no FixedUpdate or
			// LateUpdate, which Unity calls.
			Physics.Simulate(a_deltaTime);

			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_live && mb.m_started && !mb.m_destroyed)
				{
					Invoke(mb, "Update");
				}
			}

			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done)
				{
					continue;
				}
				if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy)
				{
					c.m_done = true;
				}
				else if (c.Ready())
				{
					c.Step();
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);

			AudioSource.Advance(a_deltaTime);

			while (s_pendingDestroy.Count > 0)
			{
				Object obj = s_pendingDestroy[0];
				s_pendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			s_behaviours.RemoveAll(mb => mb.m_destroyed);

			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadScene(level);
			}
		}

		// Runs frames of 1/30 s for a_seconds of game time.
		public static void Run(float a_seconds)
		{
			int frames = (int)Math.Round(a_seconds * 30f);
			for (int i = 0; i < frames; i++)
			{
				Step(1f / 30f);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time { get { return (float)Engine.s_time; } }
		public static int frameCount { get { return Engine.s_frame; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 960 by 640 here, while Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Input
	{
		internal static int s_hostFingers, s_fingers, s_lastFingers;

		public static Vector3 mousePosition;
		public static int touchCount { get { return s_fingers; } }
		/// <summary>
		/// Only button 0 exists here, pressed while the host holds one or more fingers down through
		/// Engine.Touch, while Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int a_button) { return a_button == 0 && s_fingers > 0; }
		public static bool GetMouseButtonDown(int a_button) { return a_button == 0 && s_fingers > 0 && s_lastFingers == 0; }
		public static bool GetMouseButtonUp(int a_button) { return a_button == 0 && s_fingers == 0 && s_lastFingers > 0; }
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;

		public static NetworkReachability internetReachability
		{
			// Only the local network or no network is reported here, never the carrier network,
			// while Unity reports how the device is actually connected.
			get { return Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void LoadLevel(string a_name)
		{
			Engine.RequestLevel(a_name);
		}

		/// <summary>
		/// The address is only printed here, while Unity opens it.
		/// </summary>
		public static void OpenURL(string a_url)
		{
			Engine.Print("OpenURL: " + a_url);
		}
	}

	// Kept between launches, as on the device, in one plain file beside the program: a line a value, its
	// kind (Int or String), key and value split by tabs. Read at start, written as values are set.
	public static class PlayerPrefs
	{
		static readonly string s_path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, object> s_values = Load();

		static Dictionary<string, object> Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (File.Exists(s_path))
			{
				foreach (string line in File.ReadAllLines(s_path))
				{
					string[] parts = line.Split('\t', 3);
					values[parts[1]] = parts[0] == "Int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
				}
			}
			return values;
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in s_values)
			{
				lines.Add((pair.Value is int ? "Int" : "String") + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(s_path, lines);
		}

		public static int GetInt(string a_key, int a_default = 0)
		{
			object value;
			return s_values.TryGetValue(a_key, out value) && value is int ? (int)value : a_default;
		}

		public static void SetInt(string a_key, int a_value) { s_values[a_key] = a_value; Save(); }

		public static string GetString(string a_key, string a_default = "")
		{
			object value;
			return s_values.TryGetValue(a_key, out value) && value is string ? (string)value : a_default;
		}

		public static void SetString(string a_key, string a_value) { s_values[a_key] = a_value; Save(); }
		public static void DeleteAll() { s_values.Clear(); Save(); }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always false here, while Unity answers true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object a_message) { Engine.Print(a_message == null ? "Null" : a_message.ToString()); }
		public static void LogError(object a_message) { Engine.Print("Error: " + a_message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// The identifier is built from the machine name here, so every run on one machine
			// gives the same value, while Unity derives it from the device.
			get { return "device-" + Environment.MachineName; }
		}
	}
}
