/*
 * Row in a room list that shows a room's name and its player count as text; for example, 3 becomes
 * "3 players".
 */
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
		PlayerCountsText.text = val + " players";
	}



}
