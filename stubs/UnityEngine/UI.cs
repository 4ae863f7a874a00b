// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): an overlay canvas whose world x, y are screen pixels, and the UI components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Canvas : Behaviour {
		public float scaleFactor = 1;
		public Camera worldCamera;
	}

	public static class RectTransformUtility {
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
			Vector3 l = rect.InverseTransformPoint(screenPoint);
			return Math.Abs(l.x) <= rect.sizeDelta.x / 2 && Math.Abs(l.y) <= rect.sizeDelta.y / 2;
		}
	}
}

namespace UnityEngine.SceneManagement {
	internal class SceneManager { }
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Text : Graphic {
		public string text = "";
	}
	public class Image : Graphic {
		public Sprite sprite;
	}
	public class RawImage : Graphic { }

	public class Button : MonoBehaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// Listeners added at run time are not copied by Instantiate, as in Unity.
		[Serializable]
		public class ButtonClickedEvent {
			[NonSerialized] List<Action> calls;
			public void AddListener(Action call) => (calls ??= new List<Action>()).Add(call);
			public void RemoveAllListeners() => calls?.Clear();
			public void Invoke() {
				foreach (Action call in calls?.ToArray() ?? new Action[0]) call();
			}
		}
	}
}
