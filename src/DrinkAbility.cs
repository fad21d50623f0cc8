/// <summary>
/// Switched off at the ghost stage.
/// </summary>
public class DrinkAbility : ActiveAbility
{
}
