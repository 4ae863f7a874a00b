/*
 * Match HUD view: the Update methods copy values from our player and car into widgets. The Show
 * methods turn a panel on and start a coroutine that turns it off later, after 0.3 s for damage
 * and 2.7 s for the attacker's name. Car-related handlers act on our car only while
 * CarOrPlayerSwitcher says the player is seated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The match HUD. The scene wires its buttons to the On...Btn handlers.
/// </summary>
public class GameWindow : MonoBehaviour {
	public static GameWindow instance;
	public Canvas gameWindowCanvas;
	public CarHPWidget carHPWidget;
	public FragsWidget fragsWidget;
	public Text playerHPText;
	public GameObject damageFX;
	public GameObject badGuyPanel;
	public Text badGuyName;
	public GameObject enterCarBtn;
	public GameObject callMyCarBtn;

	void Awake () {
		instance = this;
	}

	public void UpdateCarHP() {
		carHPWidget.UpdateView ();
	}

	public void UpdateFrags(int frags) {
		fragsWidget.UpdateView (frags);
	}

	public void UpdatePlayerHP() {
		playerHPText.text = GameController.instance.ourPlayer.playerInfo.hitPoints.ToString ();
	}

	public void ShowDamageFX() {
		damageFX.SetActive (true);
		// Every call starts a fresh timer, and the earliest one hides the panel. Hits at 0 s and
		// 0.2 s leave the flash visible only until 0.3 s.
		StartCoroutine (HideLater (damageFX, 0.3f));
	}

	public void ShowBadGuyBitMe(string name) {
		badGuyName.text = name;
		badGuyPanel.SetActive (true);
		StartCoroutine (HideLater (badGuyPanel, 2.7f));
	}

	IEnumerator HideLater(GameObject panel, float time) {
		yield return new WaitForSeconds (time);
		panel.SetActive (false);
	}

	public void ShowEnterCarBtn(bool show) {
		enterCarBtn.SetActive (show);
	}

	public void ShowCallMyCarCarBtn(bool show) {
		callMyCarBtn.SetActive (show);
	}

	public void OnCallMyCarBtn() {
		GameController.instance.ourCar.CallMyCar ();
	}

	public void OnEnterCarBtn() {
		// One button both enters and leaves the car, depending on the current seat state.
		if(CarOrPlayerSwitcher.instance.IsInCar) {
			CarOrPlayerSwitcher.instance.GetOutOfCar ();
		} else {
			CarOrPlayerSwitcher.instance.GetInCar ();
		}
	}

	public void OnPauseBtn() {
		GameController.instance.ourPlayer.EnterPauseMode ();
		// The car is paused only while our player sits in it.
		if(CarOrPlayerSwitcher.instance.IsInCar) {
			GameController.instance.ourCar.EnterPauseMode ();
		}
	}

	public void OnResumeBtn() {
		GameController.instance.ourPlayer.OutFromPauseMode ();
		if(CarOrPlayerSwitcher.instance.IsInCar) {
			GameController.instance.ourCar.OutFromPauseMode ();
		}
	}
}
