public class GarageScreen : BaseScreen {
	/// <summary>
	/// Set by the quick-game screen when the garage leads on to the match.
	/// </summary>
	public static bool onlyGarageMode;
}
