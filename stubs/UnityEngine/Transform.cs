// Stand-in for the Unity engine (UnityEngine): transforms and rect transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Transform parent { get => p; set => SetParent(value); }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		/// <summary>
		/// Only direct children are searched, by exact name, so a path such as "a/b" finds nothing
		/// here, unlike Unity's Transform.Find, which follows slash-separated paths down the
		/// hierarchy.
		/// </summary>
		public Transform Find(string n) => kids.Find(k => k.name == n);

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			p?.kids.Remove(this);
			p = parent;
			p?.kids.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = p is null ? scale : Vector3.Div(scale, p.lossyScale);
			}
			if (go.activeInHierarchy) EngineLoop.Wake(go);
		}

		internal void MoveTo(Transform r) {
			r.localPosition = localPosition;
			r.localRotation = localRotation;
			r.localScale = localScale;
			r.p = p;
			if (!(p is null)) p.kids[p.kids.IndexOf(this)] = r;
			r.kids = kids;
			foreach (Transform k in kids) k.p = r;
			destroyed = true;
		}

		internal Vector3 lossyScale => p is null ? localScale : Vector3.Mul(p.lossyScale, localScale);
		public Vector3 position {
			get => p is null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => p is null ? localRotation : p.rotation * localRotation;
			set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 v) {
			v = localPosition + localRotation * Vector3.Mul(localScale, v);
			return p is null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 v) {
			if (!(p is null)) v = p.InverseTransformPoint(v);
			return Vector3.Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		/// <summary>
		/// Here this is simply localPosition, with anchors, pivot and sizeDelta ignored; in Unity
		/// it is the pivot's offset from the anchor reference point, and the two agree only when
		/// the anchors sit on the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
	}
}
