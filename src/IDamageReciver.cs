/// <summary>
/// Contract for anything that takes damage: an amount and fromWhom, which defaults to 0.
/// </summary>
public interface IDamageReciver {
	void Damage(float val, int fromWhom = 0);
}
