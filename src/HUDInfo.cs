using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The floating name and HP bar over a car or a player.
/// </summary>
public class HUDInfo : MonoBehaviour {
	public Text nameLabel;
	public RectTransform hpBar;

	public void SetName(string name) {
		nameLabel.text = name;
	}

	public void UpdateView(float current, float max) {
		hpBar.localScale = new Vector3 (current / max, 1, 1);
	}

	public void Show(bool show) {
		gameObject.SetActive (show);
	}
}
