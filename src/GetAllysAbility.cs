/*
 * Recruits animals: CheckItem takes as activators the objects in reach that have an AllyAbility
 * not yet set as an ally. Act turns the first one into an ally of this animal, adds it to the list
 * and saves the count under "alliesCount".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes an animal in reach an ally that follows this one. The count of allies is saved.
/// </summary>
public class GetAllysAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public List<AllyAbility> allies = new List<AllyAbility>();
    public int alliesCount;

    protected override void Start()
    {
        base.Start();
        triggerCollider.itemCheckers.Add(this);
        // The loaded count keeps rising across sessions, while allies holds only the ones made in
        // this session.
        alliesCount = PlayerPrefs.GetInt("alliesCount");
    }

    public override bool CheckItem(GameObject item)
    {
        var allyAbility = item.GetComponentInChildren<AllyAbility>(true);
        if (allyAbility == null || allyAbility.isAlly)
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
        // The ally chosen is the activator that came into reach first.
        var item = activators[0] as GameObject;
        RemoveActivator(item);
        var allyAbility = item.GetComponentInChildren<AllyAbility>(true);
        allyAbility.SetAlly(animal);
        allies.Add(allyAbility);
        alliesCount++;
        PlayerPrefs.SetInt("alliesCount", alliesCount);
    }
}
