// Stand-in for the Unity engine (not Unity itself): the host's side. It runs frames of 0.02 s,
// sends the scripts their messages, feeds input and loads scenes through a builder.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Builds the named scene's objects; Application.LoadLevel runs it.</summary>
		public static Action<string> sceneBuilder;
		public static int frame { get; private set; }
		/// <summary>Exceptions that callbacks threw and the console printed.</summary>
		public static int exceptions { get; private set; }

		/// <summary>Clears the scene, assets, preferences, time and input, then loads a scene.</summary>
		public static void Start(string scene, int seed)
		{
			Resources.assets.Clear();
			PlayerPrefs.values.Clear();
			Physics.Reset();
			Input.held.Clear();
			Time.time = 0;
			frame = 0;
			exceptions = 0;
			Random.InitState(seed);
			Load(scene);
		}

		static void Load(string scene)
		{
			foreach (GameObject go in objects.ToArray()) Object.DestroyImmediate(go);
			Application.loadedLevelName = scene;
			if (sceneBuilder != null) sceneBuilder(scene);
		}

		public static void HoldKey(KeyCode key, int frames) { Input.held[key] = frames; }
		public static void Click(int button, float x, float y) { Input.buttonDown[button] = true; Input.mousePosition = new Vector3(x, y, 0); }
		public static void Scroll(float value) { Input.scroll = value; }
		public static void PressButton(string text) { GUI.pressed.Add(text); }

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>One frame: Awake and Start, FixedUpdate, physics, Update, OnGUI, then the
		/// pending destroys and level load.</summary>
		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> all = Behaviours(false);
			foreach (MonoBehaviour b in all)
			{
				if (!b.awoken) { b.awoken = true; Invoke(b, "Awake"); }
			}
			foreach (MonoBehaviour b in all)
			{
				if (!b.started && b) { b.started = true; Invoke(b, "Start"); }
			}
			foreach (MonoBehaviour b in Behaviours(true)) Invoke(b, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour b in Behaviours(true)) Invoke(b, "Update");
			foreach (MonoBehaviour b in Behaviours(true)) Invoke(b, "OnGUI");
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				Object.DestroyImmediate(o);
			}
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				Load(level);
			}
			foreach (KeyCode key in new List<KeyCode>(Input.held.Keys)) Input.held[key]--;
			Input.buttonDown = new bool[3];
			Input.scroll = 0;
			GUI.pressed.Clear();
		}

		static List<MonoBehaviour> Behaviours(bool startedOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && (!startedOnly || (b.started && b.enabled))) list.Add(b);
				}
			}
			return list;
		}

		/// <summary>A physics message to the enabled, started behaviours of a scene object.</summary>
		internal static void Deliver(GameObject go, string message, object argument)
		{
			if (!go || !objects.Contains(go)) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && b.enabled) Invoke(b, message, argument);
			}
		}

		internal static void TakeOut(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) TakeOut(child.gameObject);
		}

		/// <summary>Calls the named method, public or not, with the argument when it takes one.</summary>
		internal static bool Invoke(MonoBehaviour b, string name, object argument = null)
		{
			if (!b) return false;
			string key = b.GetType().FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1) { method = m; break; }
					}
				}
				methods[key] = method;
			}
			if (method == null) return false;
			try
			{
				method.Invoke(b, method.GetParameters().Length == 1 ? new object[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				exceptions++;
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}
	}
}
