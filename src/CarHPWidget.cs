/*
 * Positions the armor bar by the share of hit points lost. With a width of 200, it sits at -200
 * when full, -100 at half HP and 0 when empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarHPWidget : MonoBehaviour {

	public RawImage armorCountImage;

	public void UpdateView() {
		float initialXPos = armorCountImage.rectTransform.sizeDelta.x;
		float xPos = -initialXPos + initialXPos * (1 - GameController.instance.ourCar.currentHitPoints / GameController.instance.ourCar.carInfo.HP);
		
		armorCountImage.rectTransform.anchoredPosition = new Vector2(xPos, armorCountImage.rectTransform.anchoredPosition.y);
	}
}
