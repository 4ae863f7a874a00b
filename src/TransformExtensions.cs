/*
 * Each method replaces one component of a transform's Euler angles or position and keeps the
 * others. The Local versions work relative to the parent, the others in world space. Angles read
 * back come in the 0 to 360 range, so -10 set earlier reads as 350.
 */
using UnityEngine;

public static class TransformExtensions {

	public static void SetLocalEulerX(this Transform t, float x) {
		Vector3 euler = t.localEulerAngles;
		euler.x = x;
		t.localEulerAngles = euler;
	}

	public static void SetLocalEulerY(this Transform t, float y) {
		Vector3 euler = t.localEulerAngles;
		euler.y = y;
		t.localEulerAngles = euler;
	}

	public static void SetEulerX(this Transform t, float x) {
		Vector3 euler = t.eulerAngles;
		euler.x = x;
		t.eulerAngles = euler;
	}

	public static void SetPositionY(this Transform t, float y) {
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}
}
