/// <summary>
/// The line-up of a match, written by the quick-game and career screens.
/// </summary>
public class GameConfigData {
	public string[] CarIDs = new string[0];
	public string[] PlayerNames = new string[0];
	public int careerIndex;
}
