/*
 * Store list entry with name, price and icon. Its background switches to unlockedColor when the
 * item is selected and to lockedColor when it is not.
 */
using UnityEngine;

using UnityEngine.UI;

public class StoreItemButton : MonoBehaviour
{
	public Button btn;
	public Text nameLabel;
	public Text priceLabel;
	public Image icon;
	public Image back;
	public Color unlockedColor;
	public Color lockedColor;

	public void SetIcon(Sprite icon) {
		this.icon.sprite = icon;
	}

	public void MarkAsSelected () {
		back.color = unlockedColor;
	}

	public void MarkNotSelected () {
		back.color = lockedColor;
	}
}
