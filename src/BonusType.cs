/// <summary>
/// The three pickups; PlayerController.startBonus gives each its timed effect.
/// </summary>
public enum BonusType
{
    SCALE_UP,
    SPEED_UP,
    TRIPLE_UP
}
