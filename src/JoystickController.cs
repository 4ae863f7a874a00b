/*
 * Turns a touch or mouse drag on an on-screen joystick into steer, accel and brake values on a
 * CarInputController. OnTouchDown records the start point, sets isActive and puts the knob under
 * the pointer, PointerMove keeps the knob under the pointer, and OnTouchUp recentres it and clears
 * the tracked finger. Each frame Update clamps the knob inside radius r and derives the outputs
 * from its offset; while inactive it writes zeros.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickController : MonoBehaviour
{
	private Vector2      touchStartPos     = Vector2.zero;
	private Vector2      touchCurrentPos   = Vector2.zero;
	/// <summary>
	/// -1 means no finger is tracked, and OnTouchDown only picks up a new touch while it is -1.
	/// </summary>
	private int          fingerId          = -1;
	
	public RectTransform joystickPoint;
	public RectTransform joystickRect;
	public RectTransform joystickSensestiveArea;
	public Canvas		 canvas;
	public CarInputController carInputController;
	
	/// <summary>
	/// Set in Awake, so with several instances the last one to wake wins.
	/// </summary>
	public static JoystickController instance;
	
	private bool isActive;
	
	private float k0;
	
	private float R; // radius of big circle
	/// <summary>
	/// Furthest distance the knob centre may move from the rect centre. Example: rect width 200 and
	/// knob width 50 give R = 100 and r = 100 - 25 * 1.41 = 64.75.
	/// </summary>
	private float r;
	private float REVsqrR;
	private float REVsqr_r;

	public bool steeringOnly;

	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		R = joystickRect.sizeDelta.x * 0.5f; 
		r = R - joystickPoint.sizeDelta.x * 0.5f * 1.41f;
		REVsqrR  = 1.0f / (R * R);
		REVsqr_r = 1.0f / (r * r);


		k0 = canvas.scaleFactor * joystickRect.sizeDelta.x * canvas.scaleFactor * joystickRect.sizeDelta.x;

		// Disabling the component stops Update, but the public touch methods still run if called.
		if (GameController.isOffline) {
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is written to carInputController until there is a car.
		if (GameController.instance.ourCar != null) {
			if (isActive) {

				if (joystickPoint.anchoredPosition.magnitude > r) {
					joystickPoint.anchoredPosition = (r * joystickPoint.anchoredPosition.normalized);
				} 
				// After the clamp above, each component lies in -1..1.
				Vector2 jVec2 = joystickPoint.anchoredPosition / r;
				joystickPoint.transform.up = jVec2;
				if (steeringOnly) {
					joystickRect.transform.up = jVec2;
				}
				carInputController.steer = jVec2.x;
				// Throttle grows with the square of the knob's full distance, not its vertical
				// part. Example with r = 64.75: knob at (0, 32.375) gives 0.25 accel. Mathf.Sign
				// returns 1 for zero, so a purely sideways push also counts as accel.
				jVec2.y = Mathf.Clamp (joystickPoint.anchoredPosition.sqrMagnitude * REVsqr_r * Mathf.Sign(jVec2.y), -1, 1);
				if (!steeringOnly) {
					carInputController.accel = jVec2.y > 0 ? jVec2.y : 0;
					carInputController.brake = jVec2.y < 0 ? -jVec2.y : 0;
				}
				print (jVec2);
			} else {
				carInputController.steer = 0;
				if (!steeringOnly) {
					carInputController.accel = 0;
					carInputController.brake = 0;
				}
			}
		}
	}

	public void OnTouchDown()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (fingerId == -1) {
				// Takes only the first touch that began this frame inside the sensitive area and
				// remembers its fingerId for PointerMove.
				foreach (Touch t in Input.touches) {
					if (t.phase == TouchPhase.Began && RectTransformUtility.RectangleContainsScreenPoint(joystickSensestiveArea, t.position, canvas.worldCamera)) {
						touchStartPos = t.position;
						fingerId = t.fingerId;
						isActive = true;
						break;
					}
				}
			}
		} else {
			// With the mouse there is no area check and no finger tracking.
			isActive = true;
			touchStartPos = Input.mousePosition;
		}
		
		if (isActive) {
			ShowJoystickPanel(true);
			if (!steeringOnly) {
				Vector2 out_point;
				// Converts the screen point to the rect's local space and back to world space,
				// placing the knob exactly under the pointer; Update then pulls it back inside r.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickRect, touchStartPos, canvas.worldCamera, out out_point);
				joystickPoint.position = joystickRect.transform.TransformPoint(out_point);

			} else {
				Vector2 out_point;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickRect, touchStartPos, canvas.worldCamera, out out_point);
				joystickPoint.position = joystickRect.transform.TransformPoint(out_point);
			}
		}
	}

	private void ShowJoystickPanel (bool b) {
	}
	public void OnTouchUp()
	{
		fingerId = -1;
		isActive = false;
		// Recentres the knob before resetting both rotations, so the next Update reads a zero
		// offset.
		joystickPoint.position = joystickRect.transform.TransformPoint (Vector2.zero);
		ShowJoystickPanel (false);
		joystickPoint.anchoredPosition = Vector2.zero;
		joystickPoint.transform.up = Vector2.up;
		joystickRect.transform.up = Vector2.up;
		print ("Joystick OnTouchUp ");
	}
	
	public void PointerMove()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			foreach (Touch t in Input.touches) {
				// If the tracked finger is not among the current touches, touchCurrentPos keeps
				// its last value and the knob stays put.
				if (t.fingerId == fingerId) {
					touchCurrentPos = t.position;
				}
			}
		} else {
			touchCurrentPos = Input.mousePosition;
		}
		Vector2 out_point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickRect, touchCurrentPos, canvas.worldCamera, out out_point);
		joystickPoint.position = joystickRect.transform.TransformPoint(out_point);
	}


	public bool DoesContainPoint(Vector2 point)
	{
		return RectTransformUtility.RectangleContainsScreenPoint(joystickSensestiveArea, point, canvas.worldCamera);
	}
}
