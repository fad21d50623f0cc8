/*
 * Tracks an animal's hit points as a StatAbility and handles damage, death and resurrection.
 * ApplyDamage scales incoming damage by the rise stage, flashes a red screen overlay for the
 * player and calls Die at zero. Die disables every ability of the animal, freezes its body, and
 * either ends the game or updates the saved ally and child counts. Resurrect and ResurrectReset
 * undo death. DamageFadeCoroutine drives the overlay, and Update clears it two seconds after the
 * last flash.
 */
using LANRIDOR;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Health : StatAbility
{
    Coroutine damageFadeCoroutine;
    public bool damageFade = false;

    GetAllysAbility getAllysAbility;
    RiseAbillity riseAbillity;
    AttackAbility attackAbility;
    HowlAbility howlAbility;
    MakeChildAbility makeChildAbility;
    EatAbility eatAbility;

    /// <summary>
    /// Time of the last overlay flash; while lastShot is set, Update clears the overlay 2 seconds
    /// after it.
    /// </summary>
    float lastShotTime;
    bool lastShot = false;

    public AudioClip attackedSound;

    /// <summary>
    /// Time.time of the player's last hit, which AdsControl reads to hold back timed ads.
    /// </summary>
    public float lastDamage = 0f;

    protected override void Start()
    {
        base.Start();

        // Sibling abilities are looked up once; riseAbillity and getAllysAbility may be null and
        // are checked before use.
        getAllysAbility = GetAbility<GetAllysAbility>();
        riseAbillity = GetAbility<RiseAbillity>();
        attackAbility = GetAbility<AttackAbility>();
        howlAbility = GetAbility<HowlAbility>();
        makeChildAbility = GetAbility<MakeChildAbility>();
        eatAbility = GetAbility<EatAbility>();
    }
    public void fadeDamage()
    {
        UIController.Instance.damageFader.color = new Color(1, 0, 0, 0);
        damageFade = false;
    }
    public void ResurrectReset() {
        // Removes the deactivator that Die added under this Health and lets each ability run its
        // own Resurrect.
        foreach (Ability a in animal.abilities)
        {

            a.RemoveDeactivator(this);
            a.Resurrect();
        }
    }
    public void Update()
    {
        if (Time.time > lastShotTime + 2 && lastShot == true)
        {
            lastShot = false;
            fadeDamage();
        }
    }
    public override void Resurrect()
    {
        animal.animator.SetBool("dead", false);
        animal.animator.SetTrigger("die");
        var rigidbody = animal.GetComponent<Rigidbody>();
        // Unlocks position again while keeping rotation frozen.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        fadeDamage();

        // Health is refilled only when it is at or below zero, so a living animal keeps its value.
        if (Value <= 0)
        {
            Value = maxValue;
        }
    }

    /// <summary>
    /// Returns true only for the hit that kills. An animal already at exactly 0 ignores damage and
    /// returns false.
    /// </summary>
    public bool ApplyDamage(float damage, bool isAttack)
    {
        if (Value == 0f)
            return false;
        float damageFactor;

        // Incoming damage is divided by the current rise stage's persentWorkStatOfBase. For
        // example, 2 halves a hit of 10 to 5. At the last stage damageFactor is 0, so damage is
        // ignored.
        if (riseAbillity != null)
        {

            damageFactor = 1 / riseAbillity.riseizable[riseAbillity.selected].persentWorkStatOfBase;

            if (riseAbillity.selected == riseAbillity.riseizable.Length - 1)
            {
                damageFactor = 0;
            }

        }
        else
        {
            damageFactor = 1;
        }

        Value -= damage * damageFactor;
        if (playerAbility)
        {
            if (getAllysAbility != null && isAttack && Random.value < 0.1f)
            {
                getAllysAbility.allies.RandomItem();
            }
            // Player only: records the hit time and starts a flash, unless a flash is already
            // running or the last rise stage is active.
            lastDamage = Time.time;

            if (riseAbillity == null || riseAbillity.selected != riseAbillity.riseizable.Length - 1)
            {

                if (!damageFade)
                {
                    StartCoroutine(DamageFadeCoroutine());
                }
            }
        }

        // A killing hit returns before the hurt sound, which plays only for an attack that leaves
        // the animal alive.
        if (Value <= 0)
        {
            Die();
            return true;
        }

        if (isAttack && animal.audioSource != null && attackedSound != null)
        {
            animal.audioSource.PlayOneShot(attackedSound);
        }
        return false;
    }

    public void Regen(float regen)
    {
        Value += regen;
    }

    private void Die()
    {
        animal.animator.SetBool("dead", true);
        animal.animator.SetTrigger("die");
        foreach (var ability in animal.abilities)
        {
            // This Health is the deactivator key, so ResurrectReset can remove exactly these
            // entries.
            ability.AddDeactivator(this);
        }

        var rigidbody = animal.GetComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;

        if (playerAbility)
        {
            LANRIDOR.GameManager.Instance.Lose();
        }
        else
        {
            // For a non-player ally, childsCount and alliesCount are decremented and saved so the
            // counts persist.
            var allyAbility = GetAbility<AllyAbility>();
            if (allyAbility != null)
            {
                var childAbility = GetAbility<ChildAbility>();
                if (childAbility != null)
                {
                    childAbility.parent.childsCount--;
                    PlayerPrefs.SetInt("childsCount", childAbility.parent.childsCount);
                }
                if (allyAbility.isAlly)
                {
                    var playerGetAllysAbility = Player.Instance.GetAbility<GetAllysAbility>();
                    playerGetAllysAbility.allies.Remove(allyAbility);
                    playerGetAllysAbility.alliesCount--;
                    PlayerPrefs.SetInt("alliesCount", playerGetAllysAbility.alliesCount);
                }
            }
        }
    }
    IEnumerator DamageFadeCoroutine()
    {
        lastShotTime = Time.time;
        lastShot = true;
        damageFade = true;
        var t = Time.time + 0.3f;
        var fadeColor = Color.red;
        fadeColor.a = 1;
        // Alpha falls linearly from 1 to 0 over 0.3 seconds; 0.15 seconds in, it is 0.5. While
        // this runs, damageFade stops ApplyDamage from starting a second coroutine.
        while (t > Time.time && fadeColor.a > 0)
        {
            var progress = (Time.time - (t - 0.3f)) / 0.3f;
            fadeColor.a = 1 - progress;
            UIController.Instance.damageFader.color = fadeColor;
            yield return 0;
        }
        damageFade = false;
    }
}
