// Stand-in for the Unity engine (UnityEngine): its value types and static services, written from
// the game's scripts' calls alone. Members marked stand-in only are set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps engine state in static fields, so the host and every script share one copy of input,
	/// time, preferences and registered prefabs.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	// Keeps its Euler angles; nothing in the game needs more of a rotation.
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; set; }
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color magenta => new Color(1, 0, 1);
		public static Color green => new Color(0, 1, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color yellow => new Color(1, 1, 0);
	}

	public static class Mathf
	{
		public static float Floor(float f) => MathF.Floor(f);
		public static float Ceil(float f) => MathF.Ceiling(f);
	}

	public static class Random
	{
		// Seeded anew by Engine.Reset, so a scene plays the same way each time.
		internal static System.Random state = new System.Random(1);
		public static int Range(int min, int max) => max <= min ? min : state.Next(min, max);
		public static float Range(float min, float max) => min + (float)state.NextDouble() * (max - min);
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 here, unlike Unity, where deltaTime is the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static int touchCount;
		// Stand-in only: the host's axis values and mouse button.
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool mouseButtonDown;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		/// <summary>
		/// Ignores which button is asked for here, unlike Unity, which tracks each button apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => mouseButtonDown;
	}

	public enum DeviceType { Desktop, Handheld }

	public static class SystemInfo
	{
		public static DeviceType deviceType = DeviceType.Desktop;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		// Stand-in only: the level the game asked for last.
		public static string requestedLevel;

		/// <summary>
		/// Only records the name here, unlike Unity, which loads the level in the background and
		/// returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(string levelName)
		{
			requestedLevel = levelName;
			Debug.Log("LoadLevelAsync: " + levelName);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path, Type systemTypeInstance) =>
			prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;

		// Stand-in only: the host registers a prefab, which leaves the scene.
		public static void Register(string path, GameObject prefab)
		{
			prefabs[path] = prefab;
			Engine.TakeOut(prefab);
		}
	}
}
