using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads the arena with two bots, drives our car with the joystick, holds
/// the fire button and prints the match twice a second.
/// </summary>
public static class Program {
	public static void Main() {
		GameController game = Arena.Build ("jeep", "truck");
		string[] chat = new string[0];
		for(int frame = 1; frame <= 500; frame++) {
			EngineLoop.Step ();
			if(frame == 25) {
				Input.SetMousePosition (new Vector3 (150, 150, 0));
				Arena.joystick.OnTouchDown ();
				Input.SetMousePosition (new Vector3 (150, 185, 0));
				Arena.joystick.PointerMove ();
			}
			if(frame == 50) {
				Arena.joystick.OnTouchUp ();
				game.ourCar.carWeaponManager.StartAttack ();
			}
			if(frame % 25 != 0) {
				continue;
			}
			CarController car = game.ourCar;
			string bots = string.Join (" | ", game.OtherCars.Where (c => c != car).Select (c => c.carInfo.playerName + " HP " + c.currentHitPoints));
			Console.WriteLine ("t={0:0.0} car {1} speed {2:0.0} | {3} | frags {4} | ammo {5}", Time.time, car.transform.position, car.CurrentSpeed, bots, car.frags, WeaponSelectionWidget.instance.currentAmmoText.text);
			string[] lines = ChatWidget.Instance.chatText.text.Split ('\n');
			int seen = Enumerable.Range (0, Math.Min (chat.Length, lines.Length) + 1).Last (n => chat.Skip (chat.Length - n).SequenceEqual (lines.Take (n)));
			foreach(string line in lines.Skip (seen).Where (l => l != "")) {
				Console.WriteLine ("  chat: " + line);
			}
			chat = lines;
		}
	}
}
