/// <summary>
/// Gun firing modes. In the arena, the minigun uses Queue, and the cannon and pistol use Single.
/// </summary>
public enum ShootType {
	Single,
	Double,
	Queue
}
