using UnityEngine;

/// <summary>
/// Acts every refreshTime of scaled time while its object is active.
/// </summary>
public class PassiveAbility : Ability
{
    float elapsed;

    protected override void Update()
    {
        base.Update();
        elapsed += Time.deltaTime;
        if (elapsed + 0.0001f >= refreshTime)
        {
            elapsed -= refreshTime;
            Act();
        }
    }
}
