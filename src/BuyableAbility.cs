using System;

/// <summary>
/// An ability of the abilities shop that stays off until it is bought.
/// </summary>
[Serializable]
public class BuyableAbility
{
    public Ability ability;
    public bool bought;
}
