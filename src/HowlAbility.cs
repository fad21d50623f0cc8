/// <summary>
/// Switched on and off by the rise stages and bought in the abilities shop.
/// </summary>
public class HowlAbility : ActiveAbility
{
}
