/*
 * Keeps the other-side animals that the trigger reports as activators, and drops each one that has
 * died, changed side or been destroyed. The player's Act runs on a button click, and other animals
 * call Act on a timer. Act damages every target in reach, and for the player it also fills the
 * enemy health bar.
 */
using UnityEngine;

/// <summary>
/// Active while a living animal of another side is in reach. The player attacks with the button;
/// any other animal attacks by itself every attackInterval.
/// </summary>
public class AttackAbility : ActiveAbility
{
    public float damage = 10;
    public float attackInterval = 1;
    public PlayerTriggerCollider triggerCollider;
    public StatBar enemyHealthBar;

    /// <summary>
    /// Time of the next automatic attack, used only by non-player animals; it starts at 0, so the
    /// first blow comes as soon as the ability is active.
    /// </summary>
    float nextAttack;

    protected override void Start()
    {
        base.Start();
        triggerCollider.itemCheckers.Add(this);
    }

    protected override void Update()
    {
        base.Update();
        // The list is copied because RemoveActivator changes activators inside the loop.
        foreach (var activator in activators.ToArray())
        {
            if (Target(activator as GameObject) == null)
            {
                RemoveActivator(activator);
            }
        }
        if (!playerAbility && active && Time.time >= nextAttack)
        {
            nextAttack = Time.time + attackInterval;
            Act();
        }
    }

    /// <summary>
    /// The living health of another side's animal, or null.
    /// </summary>
    Health Target(GameObject item)
    {
        var other = item == null ? null : item.GetComponentInChildren<Animal>(true);
        // A target is null when the object has no Animal or the Animal is on this side; a health
        // of exactly 0 counts as dead.
        var health = other == null || other.side == animal.side ? null : other.GetAbility<Health>();
        return health != null && health.Value > 0 ? health : null;
    }

    public override bool CheckItem(GameObject item)
    {
        if (Target(item) == null)
        {
            return false;
        }
        AddActivator(item);
        return true;
    }

    public override void UncheckItem(GameObject item)
    {
        RemoveActivator(item);
    }

    public override void Act()
    {
        base.Act();
        animal.animator.SetTrigger("attack");
        // Every target in reach is hit, not just one; for example, a Value of 20 out of a maxValue
        // of 30 leaves the bar at about 0.67.
        foreach (var activator in activators.ToArray())
        {
            var health = Target(activator as GameObject);
            if (health != null)
            {
                health.ApplyDamage(damage, true);
                if (playerAbility)
                {
                    ShowEnemyHealth(health.Value / health.maxValue);
                }
            }
        }
    }

    public void ShowEnemyHealth(float fraction)
    {
        enemyHealthBar.Fill = fraction;
    }
}
