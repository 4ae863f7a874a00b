using UnityEngine;

/// <summary>
/// Holds the driving input that the joystick writes and hands it to our car each frame.
/// </summary>
public class CarInputController : MonoBehaviour {
	public float steer;
	public float accel;
	public float brake;

	void Update () {
		CarController car = GameController.instance.ourCar;
		if(car != null) {
			car.steer = steer;
			car.accel = accel;
			car.brake = brake;
		}
	}
}
