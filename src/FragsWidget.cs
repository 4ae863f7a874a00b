/*
 * Shows the frag count with an x in front, so 3 displays as x3.
 */
using UnityEngine;
using UnityEngine.UI;

public class FragsWidget : MonoBehaviour {

	public Text fragsText;
	public RawImage armorCountImage;

	public void UpdateView(int fragsCount) {
		fragsText.text = "x" + fragsCount.ToString ();
	}
}
