/*
 * Hides a UI screen by moving its panel 1000 units up, and shows it by resetting the panel and
 * moving the main camera to camPos.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour {

	public BaseScreen previousScreen;
	public Transform camPos;

	void Update () {
	
	}

	public virtual void Hide()
	{
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 1000f, 0);
	}

	public virtual void Show()
	{		
		Camera.main.transform.position = camPos.position;
		Camera.main.transform.rotation = camPos.rotation;
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
	}

}
