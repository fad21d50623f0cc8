/*
 * Turns dead enemies that touch the trigger into food for the eat and grab abilities. CheckItem
 * handles an enemy already at zero health at once; otherwise it keeps its Health in itemsToCheck.
 * Act polls that list each tick and converts an entity once its health reaches zero. UncheckItem
 * removes the item from the eat activators and from the watch list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PredatorAbility : PassiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public bool playerCanMoveAnimals;

    EatAbility eatAbility;
    GrabAbility grabAbility;
    protected override void Start()
    {
        base.Start();
        eatAbility = animal.GetAbility<EatAbility>();
        grabAbility = GetAbility<GrabAbility>();
        triggerCollider.itemCheckers.Add(this);
        itemsToCheck = new List<Health>();
    }
    List<Health> itemsToCheck;
    public override void Act()
    {
        base.Act();
        // The watch list may still hold entries for entities that have already been converted.
        foreach (Health entity in itemsToCheck)
        {
            if (entity != null)
            {
                if (entity.Value == 0)
                {
                    Animal neededAnimal = entity.animal;
                    // Animals tagged "neutral" are never turned into food.
                    if (neededAnimal.tag != "neutral")
                    {
                        neededAnimal.tag = "food";

                        // The food is assigned before CheckItem so the eat ability already has it
                        // when it checks the item.
                        eatAbility.food = Food.Check(neededAnimal.gameObject);
                        eatAbility.CheckItem(neededAnimal.gameObject);		
                        if (grabAbility != null)
                        {
                            grabAbility.CheckItem(neededAnimal.gameObject);
                        }
                    }
                }
            }
            else
            {
                // Changing the list during foreach would break the enumeration, so the loop stops
                // right after; only one null entry is pruned per Act.
                itemsToCheck.Remove(entity);
                break;
            }
        }

    }

    public override bool CheckItem(GameObject item)
    {
        // The true argument lets an Animal on an inactive child object be found.
        Animal animal = item.GetComponentInChildren<Animal>(true);

        // Same-side animals are ignored.
        if (animal != null && animal.side != this.animal.side)
        {
            Health health = animal.GetAbility<Health>();
            if (health != null)
            {
                if (health.Value == 0 && animal.tag != "neutral")
                {
                    animal.tag = "food";
                    eatAbility.food = Food.Check(item);
                    eatAbility.CheckItem(item);								
                    return true;
                }
                else
                {
                    itemsToCheck.Add(health);
                }
            }
        }

        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        base.UncheckItem(item);

        // The food is cleared only when this item really was an eat activator.
        if (eatAbility.RemoveActivator(item))
        {
            eatAbility.food = null;	
        }

        Animal animal = item.GetComponentInChildren<Animal>(true);
        if (animal != null && animal.side != this.animal.side)
        {
            Health health = animal.GetAbility<Health>();
            if (health != null)
            {
                itemsToCheck.Remove(health);
            }
        }
    }
}
