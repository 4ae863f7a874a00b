using UnityEngine;

/// <summary>
/// Stands in for the vehicle physics on a clone car: spins its wheels by the received speed and
/// turns the front ones by the received steer.
/// </summary>
public class CarCloneAssist : MonoBehaviour {
	public WheelType wheelType;
	public float steer;
	public float speed;
	public float wheelTurnsPerSecond = 3;
	private Transform[] frontWheels;
	private Transform[] backWheels;
	private float spinAngle;

	public void SetWheels(Transform[] front, Transform[] back) {
		frontWheels = front;
		backWheels = back;
	}

	void Update () {
		if(frontWheels == null) {
			return;
		}
		spinAngle += speed * wheelTurnsPerSecond * 360 * Time.deltaTime;
		float steerAngle = steer * GetComponent<CarController> ().MaxSteerAngle;
		foreach(Transform wheel in frontWheels) {
			wheel.localRotation = Quaternion.Euler (spinAngle, 180 + steerAngle, 0);
		}
		foreach(Transform wheel in backWheels) {
			wheel.localRotation = Quaternion.Euler (spinAngle, 180, 0);
		}
	}
}
