using UnityEngine;

/// <summary>
/// Moves a clone toward the newest position and rotation received from the network.
/// </summary>
public class SmoothMove : MonoBehaviour {
	public float lerpSpeed = 10;
	private Vector3 targetPos;
	private Quaternion targetRot;
	private bool hasPack;

	public void AddStreamPack(Vector3 pos, Quaternion rot) {
		targetPos = pos;
		targetRot = rot;
		hasPack = true;
	}

	void Update () {
		if(!hasPack) {
			return;
		}
		float t = Mathf.Clamp (lerpSpeed * Time.deltaTime, 0, 1);
		transform.position = Vector3.Lerp (transform.position, targetPos, t);
		transform.rotation = Quaternion.Lerp (transform.rotation, targetRot, t);
	}
}
