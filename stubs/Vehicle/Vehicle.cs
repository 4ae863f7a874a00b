// Stand-in for the vehicle-physics package: a car body driven plainly through its Rigidbody, and the package's marker components.
using UnityEngine;

public class VehicleParent : MonoBehaviour {
	public float accelInput, brakeInput, steerInput, pitchInput, rollInput, ebrakeInput;
	const float acceleration = 12, braking = 25, turnRate = 5;

	public void SetAccel(float value) => accelInput = value;
	public void SetBrake(float value) => brakeInput = value;
	public void SetSteer(float value) => steerInput = value;
	public void SetPitch(float value) => pitchInput = value;
	public void SetRoll(float value) => rollInput = value;
	public void SetEbrake(float value) => ebrakeInput = value;

	public float velMag => (float)System.Math.Sqrt(sqrVelMag);
	public float sqrVelMag {
		get {
			Rigidbody rb = GetComponent<Rigidbody>();
			return rb ? rb.velocity.sqrMagnitude : 0;
		}
	}

	// Speeds up along forward, slows by the brakes, and yaws (degrees per second) by steer in proportion to speed.
	void FixedUpdate() {
		Rigidbody rb = GetComponent<Rigidbody>();
		if (!rb) return;
		float dt = Time.fixedDeltaTime;
		float speed = Vector3.Dot(rb.velocity, transform.forward) + accelInput * acceleration * dt;
		float slow = (brakeInput + ebrakeInput) * braking * dt;
		speed = speed > 0 ? Mathf.Max(0, speed - slow) : Mathf.Min(0, speed + slow);
		rb.velocity = transform.forward * speed;
		rb.angularVelocity = transform.up * (steerInput * speed * turnRate);
	}
}

public class Wheel : MonoBehaviour {
	public float tireRadius;
}

public class VehicleAssist : MonoBehaviour { }
public class FlipControl : MonoBehaviour { }
public class StuntDetect : MonoBehaviour { }
