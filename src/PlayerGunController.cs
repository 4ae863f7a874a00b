/// <summary>
/// The player's gun. PlayerAnimEvents.PushBullet fires it from the player's attack animation.
/// </summary>
public class PlayerGunController : GunController {
}
