/*
 * Keeps the last maxLines messages and shows them joined by newlines. With maxLines 5, a sixth
 * message drops the oldest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChatWidget : MonoBehaviour {
	public static ChatWidget Instance;
	public Text chatText;
	public int maxLines = 5;
	private List<string> lines = new List<string> ();

	void Awake () {
		Instance = this;
	}

	public void AddSimpleMessage(string message) {
		lines.Add (message);
		if(lines.Count > maxLines) {
			lines.RemoveAt (0);
		}
		chatText.text = string.Join ("\n", lines);
	}
}
