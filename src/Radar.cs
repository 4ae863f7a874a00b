/*
 * Keeps a radar point and a target transform under the same Photon view id in two dictionaries.
 * Each frame, every target is placed by its offset in our car's local space. Nothing moves until
 * GameController has our car.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A point for each car and player, keyed by its view id and placed by its offset from our car.
/// </summary>
public class Radar : MonoBehaviour {
	public static Radar instance;
	public GameObject pointPrefab;
	public RectTransform pointsContainer;
	public float scale = 1;
	private Dictionary<int, RectTransform> points = new Dictionary<int, RectTransform> ();
	private Dictionary<int, Transform> targets = new Dictionary<int, Transform> ();

	void Awake () {
		instance = this;
	}

	public void AddNewCarPoint(CarController car) {
		AddPoint (car.photonView.viewID, car.transform);
	}

	public void AddNewPlayerPoint(PlayerController player) {
		AddPoint (player.photonView.viewID, player.transform);
	}

	void AddPoint(int viewID, Transform target) {
		RectTransform point = Instantiate (pointPrefab).GetComponent<RectTransform> ();
		point.SetParent (pointsContainer);
		// Reusing a view id replaces both entries.
		points[viewID] = point;
		targets[viewID] = target;
	}

	public void RemovePoint(int viewID) {
		// Unknown ids are ignored.
		if(points.ContainsKey (viewID)) {
			Destroy (points[viewID].gameObject);
			points.Remove (viewID);
			targets.Remove (viewID);
		}
	}

	public void ShowMyRadarPoint(int viewID, bool show) {
		if(points.ContainsKey (viewID)) {
			// Hides or shows a point without removing it, so it keeps being moved each frame.
			points[viewID].gameObject.SetActive (show);
		}
	}

	void Update () {
		CarController ourCar = GameController.instance.ourCar;
		if(ourCar == null) {
			return;
		}
		foreach(KeyValuePair<int, RectTransform> point in points) {
			// Local x becomes radar x and local z becomes radar y. A target 10 ahead and 5 to the
			// right of our car sits at (5,10) with scale 1.
			Vector3 offset = ourCar.transform.InverseTransformPoint (targets[point.Key].position);
			point.Value.anchoredPosition = new Vector2 (offset.x, offset.z) * scale;
		}
	}
}
