/*
 * Keeps one current screen. ShowScreen hides it, records it as the new screen's previousScreen and
 * shows the new one. ShowPreviousScreen goes back one link, so repeated calls walk back along the
 * chain of screens.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {
	public static ScreenManager instance;
	public GarageScreen GarageScreen;
	public BaseScreen currentScreen;

	void Awake () {
		instance = this;
	}

	public void ShowScreen(BaseScreen screen) {
		if(currentScreen != null) {
			currentScreen.Hide ();
		}
		screen.previousScreen = currentScreen;
		currentScreen = screen;
		screen.Show ();
	}

	public void ShowPreviousScreen() {
		BaseScreen screen = currentScreen.previousScreen;
		currentScreen.Hide ();
		currentScreen = screen;
		screen.Show ();
	}
}
