// Stand-in for the Unity engine (UnityEngine): the frame loop (EngineLoop, the stand-in's own), Time, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		public const float frameTime = 0.02f;
		internal static int frame;
		internal static List<Component> all = new List<Component>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<(MonoBehaviour b, string m, float next, float rate)> repeats = new List<(MonoBehaviour, string, float, float)>();
		static List<(Object o, float at)> doomed = new List<(Object, float)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Step() {
			frame++;
			// Exactly one FixedUpdate and one physics step run per frame, unlike Unity, where the
			// number of fixed steps in a frame follows elapsed real time.
			Each("FixedUpdate");
			Physics.Step();
			for (int i = 0; i < all.Count; i++)
				if (all[i] is MonoBehaviour b && !b.started && b.awoken && b.Live) {
					b.started = true;
					if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
				}
			Each("Update");
			Input.EndFrame();
			for (int i = 0, n = routines.Count; i < n; i++) {
				Coroutine c = routines[i];
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if (!c.done && c.frame < frame && Time.time >= c.wake - 1e-4f && (c.wait == null || c.wait.done)) c.Advance();
			}
			routines.RemoveAll(c => c.done);
			for (int i = 0, n = repeats.Count; i < n; i++) {
				var r = repeats[i];
				if (Time.time < r.next - 1e-4f || !r.b.go.activeInHierarchy) continue;
				repeats[i] = (r.b, r.m, r.next + r.rate, r.rate);
				Call(r.b, r.m);
			}
			repeats.RemoveAll(r => r.b.destroyed);
			for (var due = Due(); due.Count > 0; due = Due()) foreach (Object o in due) Kill(o);
			all.RemoveAll(c => c.destroyed);
		}

		public static void Run(float seconds) {
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f) Step();
		}

		public static void Reset() {
			foreach (Component c in all) c.destroyed = c.go.destroyed = true;
			all.Clear();
			routines.Clear();
			repeats.Clear();
			doomed.Clear();
			frame = 0;
			Physics.touching.Clear();
			PlayerPrefs.prefs.Clear();
			Input.Reset();
			Application.platform = RuntimePlatform.WindowsPlayer;
			PhotonView.Reset();
			Random.InitState(0);
		}

		static void Each(string message) {
			for (int i = 0, n = all.Count; i < n; i++) {
				if (all[i] is MonoBehaviour b && b.started && b.Live) Call(b, message);
				else if (message == "Update" && all[i] is Animator a && a.Live) a.Tick();
			}
		}

		// Finds a message by name on the class or its bases, at any access level, and calls it; exceptions are logged as Unity does.
		internal static object Call(object target, string name, params object[] args) {
			Type t = target.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo m)) {
				for (Type k = t; k != null && m == null; k = k.BaseType)
					m = k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
				methods[(t, name)] = m;
			}
			if (m == null) return null;
			try {
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			} catch (Exception e) {
				Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
				return null;
			}
		}

		internal static void Wake(GameObject go) {
			foreach (Component c in go.comps.ToArray())
				if (c is MonoBehaviour b && !b.awoken && !b.destroyed && go.activeInHierarchy) {
					b.awoken = true;
					Call(b, "Awake");
				}
			foreach (Transform k in go.transform.kids.ToArray()) if (k.go.activeInHierarchy) Wake(k.go);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			c.Advance();
			if (!c.done) routines.Add(c);
			return c;
		}

		internal static void StopInactive() {
			foreach (Coroutine c in routines) if (!c.owner.go.activeInHierarchy) c.done = true;
		}

		internal static void InvokeRepeating(MonoBehaviour b, string m, float delay, float rate) => repeats.Add((b, m, Time.time + delay, rate));

		internal static void Destroy(Object o, float t) {
			if (!(o is null)) doomed.Add((o, Time.time + t));
		}

		static List<Object> Due() {
			var due = doomed.Where(d => d.at <= Time.time + 1e-4f).Select(d => d.o).ToList();
			doomed.RemoveAll(d => d.at <= Time.time + 1e-4f);
			return due;
		}

		static void Kill(Object o) {
			// Destroying a Transform is silently skipped here, where Unity logs an error for it.
			if (o.destroyed || o is Transform) return;
			if (o is Component c) {
				Gone(c);
				c.go.comps.Remove(c);
			} else if (o is GameObject g) {
				g.transform.p?.kids.Remove(g.transform);
				Gone(g);
			} else o.destroyed = true;
		}

		static void Gone(GameObject g) {
			foreach (Component c in g.comps.ToArray()) Gone(c);
			foreach (Transform k in g.transform.kids.ToArray()) Gone(k.go);
			g.destroyed = true;
		}

		static void Gone(Component c) {
			if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
			c.destroyed = true;
		}
	}

	public static class Time {
		/// <summary>
		/// Time moves only through Step, 0.02 per frame, and deltaTime and fixedDeltaTime are both
		/// that constant, where Unity's deltaTime follows real frame time.
		/// </summary>
		public static float time => EngineLoop.frame * EngineLoop.frameTime;
		public static float deltaTime => EngineLoop.frameTime;
		public static float fixedDeltaTime => EngineLoop.frameTime;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// A running coroutine: a stack of nested enumerators and what its top one waits for.
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wake;
		internal Coroutine wait;
		internal int frame;
		internal bool done;

		internal void Advance() {
			frame = EngineLoop.frame;
			wake = 0;
			wait = null;
			try {
				while (stack.Count > 0) {
					IEnumerator top = stack.Peek();
					if (!top.MoveNext()) {
						stack.Pop();
						continue;
					}
					if (top.Current is IEnumerator nested) {
						stack.Push(nested);
						continue;
					}
					if (top.Current is WaitForSeconds w) wake = Time.time + w.seconds;
					wait = top.Current as Coroutine;
					return;
				}
			} catch (Exception e) {
				Console.WriteLine(e);
			}
			done = true;
		}
	}
}
