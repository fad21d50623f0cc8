/*
 * A special attack that spends endurance to hit every enemy animal currently inside a trigger
 * collider for boosted damage. It is available only while the animal's AttackAbility is active.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class SuperAttackAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    AttackAbility attackAbility;
    Endurance endurance;
    RiseAbillity riseAbillity;

    public float enduranceCost = 25;

    protected override void Start()
    {
        base.Start();

        attackAbility = GetAbility<AttackAbility>();
        endurance = GetAbility<Endurance>();
        riseAbillity = GetAbility<RiseAbillity>();
    }

    protected override void Update()
    {
        base.Update();

        // Each frame, activation follows AttackAbility by adding or removing this as its own
        // activator.
        if (attackAbility.active)
        {
            AddActivator(this);
        }
        else
        {
            RemoveActivator(this);
        }
    }

    public override void Act()
    {
        base.Act();
        // With less than enduranceCost, nothing happens beyond base.Act. At the last rise stage
        // the cost is not deducted.
        if (endurance.Value >= enduranceCost)
        {
            if (riseAbillity.selected != riseAbillity.riseizable.Length - 1)
            {
                endurance.Value -= enduranceCost;
            }
            animal.animator.SetTrigger("specialAttack");
            foreach (var collidedObject in triggerCollider.collidedObjects)
            {
                // A destroyed entry is skipped, and the entries after it are still hit.
                if (collidedObject == null)
                    continue;
                var enemyAnimal = collidedObject.GetComponent<Animal>();
                if (enemyAnimal != null)
                {
                    if (enemyAnimal.side != animal.side)
                    {
                        var enemyHealth = enemyAnimal.GetAbility<Health>();
                        if (enemyHealth != null)
                        {
                            // Damage is 2.5 times the normal attack plus half this ability's
                            // level: an attack of 10 at level 2 gives 26.
                            enemyHealth.ApplyDamage(attackAbility.damage * 2.5f + level * 0.5f, true);
                            if (playerAbility)
                            {
                                // The player is shown the hit enemy's remaining health as a
                                // fraction of its maximum.
                                attackAbility.ShowEnemyHealth(enemyHealth.Value / enemyHealth.maxValue);
                            }
                        }
                    }
                }
            }
        }
    }
}
