/*
 * Places a UI crosshair for the current camera mode and tints it each frame, casting a ray through
 * it to detect whether it points at a Player- or Car-tagged collider.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorCrosshair : MonoBehaviour {
	public static CursorCrosshair instance;
	public Image AimSprite;
	public Color selectColor;
	public Color deselectColor;

	public RectTransform CarCamOnHoodCursorPos, CarCamNormalCursorPos, tpsCursorPos, fpsCursorPos;

	void Awake()
	{
		// The first instance to wake becomes the shared one; later copies leave it unchanged.
		if (instance == null) {
			instance = this;
		}
	}	

	void Start () {
	
	}

	public void SetCursorPosForCurrentCameraType(CameraType type)
	{
		AimSprite.gameObject.SetActive(true);
		// CameraType values other than these three leave the crosshair visible at its current
		// position.
		switch (type) { 
			case CameraType.OnHood: 
				{
					AimSprite.rectTransform.anchoredPosition = CarCamOnHoodCursorPos.anchoredPosition;
				} 
				break;

			case CameraType.Normal: 
				{
					AimSprite.rectTransform.anchoredPosition = CarCamNormalCursorPos.anchoredPosition;
				} 
				break;

			case CameraType.BackView:
				{
					AimSprite.gameObject.SetActive(false);
				}
				break;
		}

	}

	void Update () {
		HighlightUICrosshair();
	}

	private void HighlightUICrosshair()
	{
		// Scaling by the canvas scale factor turns canvas units into screen pixels, e.g. anchored
		// (400, 300) at scale 2 gives (800, 600).
		Ray ray = Camera.main.ScreenPointToRay(GameWindow.instance.gameWindowCanvas.scaleFactor * AimSprite.rectTransform.anchoredPosition3D);
		RaycastHit hitInfo;

		// Hits beyond 500 units count as misses.
		bool isHit = Physics.Raycast (ray, out hitInfo, 500);

		if (isHit) {
			if (hitInfo.collider.CompareTag ("Player") || hitInfo.collider.CompareTag ("Car"))
				HighlightAim ();
			else
				DeselectAim ();
		} else
			DeselectAim ();
	}

	void HighlightAim()
	{			
		AimSprite.color = selectColor;
	}

	void DeselectAim()
	{		
		AimSprite.color = deselectColor;
	}

	public void OnEnterTpsCamMode()
	{
		AimSprite.gameObject.SetActive(true);
		AimSprite.rectTransform.anchoredPosition = tpsCursorPos.anchoredPosition;
	}

	public void OnEnterFpsCamMode()
	{
		AimSprite.gameObject.SetActive(true);
		AimSprite.rectTransform.anchoredPosition = fpsCursorPos.anchoredPosition;
	}

	public void OnEnterCarMode()
	{		
		AimSprite.gameObject.SetActive(true);
	}

	public void ShowCrosshair(bool show)
	{
		AimSprite.gameObject.SetActive (show);
	}
}
