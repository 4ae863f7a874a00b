// Stand-in for the Unity engine (UnityEngine): input (with the stand-in's own setters), Application, PlayerPrefs and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// An axis never set gives 0 here, where Unity throws for a name missing from its input
		/// settings, and a set value comes back as is, without Unity's smoothing.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		public static void SetTouches(params Touch[] current) => touches = current;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		// The press or release shows in GetButtonDown or GetButtonUp until the end of the next frame's Update.
		public static void SetButton(string buttonName, bool pressed) {
			if (pressed ? held.Add(buttonName) : held.Remove(buttonName)) (pressed ? down : up).Add(buttonName);
		}

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
		}
		internal static void Reset() {
			EndFrame();
			axes.Clear();
			held.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class Application {
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
	}
}
