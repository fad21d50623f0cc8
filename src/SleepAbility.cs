/*
 * Puts the animal to sleep at a Home, or forcibly. It disables the other abilities, fades out and
 * pauses game time for six real seconds, then restores sleepiness and re-enables what it switched
 * off. Act regenerates 10000 sleepiness, while ForcedSleep first calls Resurrect on all abilities
 * and regenerates only forcedSleepRegen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANRIDOR;

public class SleepAbility : ActiveAbility {

    public Sprite sleepSprite;
    public float sleepTime = 5;
    public float forcedSleepRegen = 30;
    public PlayerTriggerCollider triggerCollider;
    Sleepinness sleepiness;
    Health health;
    GameObject home;
    List<Ability> disabledAbilities;

    protected override void Start()
    {
        base.Start();
        health = GetAbility<Health>();
        sleepiness = GetAbility<Sleepinness>();
        triggerCollider.itemCheckers.Add(this);
        gameObject.SetActive(false);
    }

    public override void Act()
    {
        base.Act();
        StartCoroutine(SleepCoroutine(10000));
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            // The last Home touched is kept so UncheckItem removes that same object.
            home = item;
            AddActivator(home);
            return true;
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            RemoveActivator(home);
        }
    }

    public void ForcedSleepResurrect()
    {
        foreach (Ability ability in animal.abilities)
        {
            ability.Resurrect();
        }
    }

    protected override void Update() {
    base.Update();
	}

    public void ForcedSleep()
    {
        AddActivator(this);
        ForcedSleepResurrect();
        StartCoroutine(SleepCoroutine(forcedSleepRegen));
    }

    IEnumerator SleepCoroutine(float sleepinnessRegen)
    {
        button.gameObject.SetActive(false);
        disabledAbilities = new List<Ability>();
        // Only abilities active at this moment are recorded, so ones that were already off stay
        // off afterwards.
        foreach (Ability ability in animal.abilities)
        {
            if (ability != this && ability.gameObject.activeSelf)
            {
                disabledAbilities.Add(ability);
                ability.gameObject.SetActive(false);
            }
        }
        UIController.Instance.FadeTo(Color.black, 1);
                yield return new WaitForSeconds(1.5f);
                // With timeScale at 0, game-time waits would never finish, so the wait below
                // counts realtimeSinceStartup.
                Time.timeScale = 0;
				UIController.Instance.ShowProgressBar(sleepSprite, 0, 1, 5, true);
				float startTime = Time.realtimeSinceStartup;
				while(startTime + 6 > Time.realtimeSinceStartup){
					yield return 0;
				}
        Time.timeScale = 1;
        UIController.Instance.FadeTo(new Color(0, 0, 0, 0), 1);
        sleepiness.Regen(sleepinnessRegen);
        foreach (Ability ability in disabledAbilities)
        {
            ability.gameObject.SetActive(true);
        }
        // Pairs with the AddActivator(this) in ForcedSleep.
        RemoveActivator(this);
    }

}
