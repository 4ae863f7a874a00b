// Stand-in for the Unity engine (UnityEngine): the Animator, with states that send animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		[Serializable]
		internal class State {
			public string name, eventMethod;
			public float clipLength;
			[NonSerialized] public float next = -1;
		}

		List<State> states = new List<State>();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

		[NonSerialized] Dictionary<int, string> current = new Dictionary<int, string>();

		public string GetCurrentState(int layer = 0) => current.TryGetValue(layer, out string s) ? s : null;

		// Entering the state sends eventMethod once; while the bool of the state's name stays true it is sent again each clipLength.
		public void AddState(string stateName, string eventMethod, float clipLength) => states.Add(new State { name = stateName, eventMethod = eventMethod, clipLength = clipLength });

		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetBool(string name, bool value) {
			bool was = GetBool(name);
			bools[name] = value;
			if (value && !was && Find(name) != null) Enter(name, 0);
		}
		public void Play(string stateName, int layer = -1) => Enter(stateName, layer);
		/// <summary>
		/// The transition duration is ignored and the state is entered at once on layer 0, unlike
		/// Unity, which blends into it over that normalized time.
		/// </summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration) => Enter(stateName, 0);

		State Find(string name) => states.Find(s => s.name == name || s.name == name.Substring(name.LastIndexOf('.') + 1));

		void Enter(string name, int layer) {
			current[Math.Max(layer, 0)] = name;
			State s = Find(name);
			if (s == null) return;
			s.next = GetBool(s.name) && s.clipLength > 0 ? Time.time + s.clipLength : -1;
			go.SendMessage(s.eventMethod);
		}

		internal void Tick() {
			foreach (State s in states.ToArray()) {
				if (s.next < 0) continue;
				if (!GetBool(s.name)) s.next = -1;
				else if (Time.time >= s.next - 1e-4f) {
					s.next += s.clipLength;
					go.SendMessage(s.eventMethod);
				}
			}
		}
	}
}
