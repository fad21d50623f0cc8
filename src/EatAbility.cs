using UnityEngine;

/// <summary>
/// Eats food in reach: the meal's calorific comes back as health, and it feeds unfed children.
/// </summary>
public class EatAbility : ActiveAbility
{
    public Food food;
    public PlayerTriggerCollider triggerCollider;

    Health health;
    MakeChildAbility makeChildAbility;

    protected override void Start()
    {
        base.Start();
        health = GetAbility<Health>();
        makeChildAbility = GetAbility<MakeChildAbility>();
        triggerCollider.itemCheckers.Add(this);
    }

    public override bool CheckItem(GameObject item)
    {
        if (!item.CompareTag("food"))
        {
            return false;
        }
        food = Food.Check(item);
        AddActivator(item);
        return true;
    }

    public override void UncheckItem(GameObject item)
    {
        if (RemoveActivator(item))
        {
            food = null;
        }
    }

    public override void Act()
    {
        base.Act();
        health.Regen(food.calorific);
        RemoveActivator(food.gameObject);
        Destroy(food.gameObject);
        food = null;
        // The timer bar is shown while children wait to be fed.
        if (makeChildAbility.childsTimerBar.gameObject.activeSelf)
        {
            makeChildAbility.Fed();
        }
    }
}
