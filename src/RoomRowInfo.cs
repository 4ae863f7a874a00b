using UnityEngine;
using UnityEngine.UI;

public class RoomRowInfo : MonoBehaviour
{

	public Text RoomNameLabel;
	public Text PlayerCountsText;
	

	public void SetRoomName( string name) {
		RoomNameLabel.text = name;
	}

	public void SetPlayersCount( int val) {
		// Prefixing string.Empty forces string concatenation; 3 gives "3 players".
		PlayerCountsText.text = string.Empty + val + " players";
	}



}
