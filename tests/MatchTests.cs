using System.Linq;
using UnityEngine;
using Xunit;

// the engine stand-in is one static scene
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MatchTests {
	[Fact]
	public void MatchStartsWithOurSeatedPlayerAndTheNamedBots() {
		GameController game = Arena.Build ("jeep", "truck");
		EngineLoop.Step ();
		Assert.Equal (3, game.OtherCars.Count);
		Assert.Same (game.ourCar, game.OtherCars[0]);
		Assert.Equal (new[] { "Max", "Rex" }, game.OtherCars.Skip (1).Select (car => car.carInfo.playerName));
		Assert.NotNull (game.OtherCars[1].GetComponent<BotController> ());
		Assert.Same (game.ourCar.PlayerPlacePivot, game.ourPlayer.transform.parent);
		Assert.True (CarOrPlayerSwitcher.instance.IsInCar);
		Assert.Equal (CameraMode.CarMode, game.cameraMode);
	}
}
