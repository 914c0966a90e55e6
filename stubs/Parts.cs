// Stand-in for the Unity engine (not Unity itself): renderers, sound, light, particles, camera,
// GUI, input, time, preferences and assets. Nothing is drawn or played; the scripts read back
// the values they set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Shader
	{
		/// <summary>
		/// Unity gives null for a shader name it cannot find; this stub gives a new shader for any
		/// name.
		/// </summary>
		public static Shader Find(string name) { return new Shader(); }
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { }
	}

	public class Renderer : Component
	{
		public Material material = new Material(null);

		/// <summary>The mesh bounds seen through the object's transform.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter ? Bounds.Through(transform, filter.mesh.bounds.center, filter.mesh.bounds.size) : new Bounds(transform.position, Vector3.zero);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[0];
		public int positionCount { get { return positions.Length; } }
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Component
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get { if (!states.ContainsKey(name)) states[name] = new AnimationState(); return states[name]; }
		}

		/// <summary>
		/// Nothing plays and the result is always true, even with no clip of that name; Unity gives
		/// false when it cannot play.
		/// </summary>
		public bool Play(string animation) { return true; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		private float level = 1f;
		public AudioClip clip;
		public bool loop;
		public float time;
		public float volume { get { return level; } set { level = Mathf.Clamp(value, 0f, 1f); } }
		public void Play() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Light : Component
	{
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool loop = true;
		public float duration = 5f;
		[NonSerialized] private float startTime = Time.time;

		/// <summary>True once a system that does not loop has run its duration.</summary>
		public bool isStopped { get { return !loop && Time.time - startTime >= duration; } }
	}

	public class GUIText : Component
	{
		public string text = "";
	}

	public class Camera : Component
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// Unity gives the first enabled camera tagged MainCamera; this stub takes the first camera
		/// found, whatever its tag.
		/// </summary>
		public static Camera main
		{
			get { Object[] cameras = Object.FindObjectsOfType(typeof(Camera)); return cameras.Length > 0 ? (Camera)cameras[0] : null; }
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2f * position.x / Screen.width - 1f) * TanHalf * aspect, (2f * position.y / Screen.height - 1f) * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * TanHalf * aspect) + 1f) / 2f, (local.y / (local.z * TanHalf) + 1f) / 2f, local.z);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 s, where Unity reports the real time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Input
	{
		internal static Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		internal static bool[] buttonDown = new bool[3];
		internal static float scroll;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) { return held.ContainsKey(key) && held[key] > 0; }
		public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
		/// <summary>
		/// Only Mouse ScrollWheel is fed here; every other axis reads 0.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }
	}

	public static class GUI
	{
		internal static HashSet<string> pressed = new HashSet<string>();
		public static bool Button(Rect position, string text) { return pressed.Contains(text); }
	}

	public static class GUIUtility
	{
		public static int hotControl { get { return 0; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Application
	{
		internal static string pendingLevel;
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Only records the name; unlike Unity, this call loads no scene itself.
		/// </summary>
		public static void LoadLevel(string name) { pendingLevel = name; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return values.ContainsKey(key) ? (int)values[key] : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return values.ContainsKey(key) ? (string)values[key] : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return assets.ContainsKey(path) ? assets[path] : null; }

		/// <summary>Host call: takes a built object out of the scene as the asset at that path.</summary>
		public static void Register(string path, GameObject asset)
		{
			assets[path] = asset;
			Host.TakeOut(asset);
		}
	}
}
