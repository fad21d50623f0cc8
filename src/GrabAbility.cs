using UnityEngine;

/// <summary>
/// Takes food in reach into the mouth. With food held, acting puts it at the mouth again.
/// </summary>
public class GrabAbility : ActiveAbility
{
    public Transform mouth;
    public GameObject foodInMouth;
    public PlayerTriggerCollider triggerCollider;

    protected override void Start()
    {
        base.Start();
        triggerCollider.itemCheckers.Add(this);
    }

    public override bool CheckItem(GameObject item)
    {
        if (!item.CompareTag("food"))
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
        if (foodInMouth == null)
        {
            foodInMouth = activators[0] as GameObject;
        }
        foodInMouth.transform.parent = mouth;
        foodInMouth.transform.position = mouth.position;
    }
}
