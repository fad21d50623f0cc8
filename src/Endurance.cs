/*
 * A stat that refills on each Act tick unless the unit moves vertically, and halves move speed
 * while its value is low.
 */
using UnityEngine;

public class Endurance : StatAbility
{
    public float regenRate = 10;

    MoveAbility moveAbility;
    AttackAbility attackAbility;

    protected override void Start()
    {
        // Both abilities are looked up before base.Start runs.
        moveAbility = GetAbility<MoveAbility>();
        attackAbility = GetAbility<AttackAbility>();

        base.Start();
    }

    public override void Act()
    {
        base.Act();

        var changing = regenRate;

        var verticalMove = Mathf.Abs(moveAbility.moveDirection.y);
        
        // Example with regenRate 10: vertical input 0.3 adds 5 times refreshTime, while 0.8 adds
        // nothing.
        if(verticalMove > 0)
        {
            if(verticalMove > 0.5f)
                changing = 0;
            else
                changing = regenRate / 2f;
        }

        Value += changing * refreshTime;
    }

    public void Change(float change)
    {
        Value += change;
    }
    protected override void OnLowValue()
    {
        base.OnLowValue();

        // This halving and the doubling on recovery cancel out only when the two callbacks
        // alternate.
        moveAbility.speedMultiplyer *= 0.5f;
    }

    protected override void OnNormalValue()
    {
        base.OnNormalValue();

        if(moveAbility != null)
            moveAbility.speedMultiplyer *= 2f;
    }
}
