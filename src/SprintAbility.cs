/*
 * Sprinting multiplies MoveAbility.speedMultiplyer by the factor for the current level and drains
 * endurance on each Act. Disable divides by the same factor, so a multiplier of 1 with a factor of
 * 1.5 goes to 1.5 and back to 1. Running out of endurance ends the sprint and disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprintAbility : PassiveAbility
{
		public Button button;
    public float enduranceDecrease = 5;
    public float[] perLevelSpeedMultipliers;
    MoveAbility moveAbility;
    Endurance endurance;
    RiseAbillity riseAbillity;
    float startTime;
    bool active;

    protected override void Start()
    {
        base.Start();
        moveAbility = GetAbility<MoveAbility>();
        endurance = GetAbility<Endurance>();
        riseAbillity = GetAbility<RiseAbillity>();
    }

    public void Enable()
    {
      
        // Sprinting cannot start with no endurance, and the active flag stops the factor being
        // applied twice.
        if (!active && endurance.Value > 0)
        {
            active = true;
            moveAbility.speedMultiplyer *= perLevelSpeedMultipliers[level];
        }
    }

    public void Disable()
    {
        if (active)
        {
            moveAbility.speedMultiplyer /= perLevelSpeedMultipliers[level];
            active = false;
        }
    }

    public override void Act()
    {
        base.Act();
        if (inMenu)
        {
            return;
        }
        // No endurance is drained in the last rise stage.
        if (active && riseAbillity.selected != riseAbillity.riseizable.Length - 1)
        {
            endurance.Value -= enduranceDecrease * refreshTime;
        }

        // The button becomes usable again as soon as endurance is above zero.
        if (endurance.Value <= 0)
        {
            button.interactable = false;
            Disable();
        }else
        {
            button.interactable = true;
        }
    }
}
