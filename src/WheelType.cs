/// <summary>
/// The names are the ids of the tyres in DataModel.
/// </summary>
public enum WheelType {
	Standard,
	Offroad
}
