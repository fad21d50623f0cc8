/*
 * Plays fights through Do commands and checks the player's Health and Endurance, the red HUD
 * DamageFader, the HUD buttons and the tags of killed animals. The tests cover enemy damage over
 * time, death and ResurrectReset, and when SuperAttack is shown, what it costs and how much damage
 * it deals. They also cover how a killed enemy, but not a neutral animal, becomes food for
 * EatAbility.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : Session
{
    [Fact]
    public void EnemyInReachHurtsThePlayerAtItsIntervalWithAFlash()
    {
        Start();
        var health = Ability<Health>();
        var fader = Find<Image>("HUD/DamageFader");
        // One hit of 10 lands on contact and the next a second later, so Health goes from 100 to
        // 90 and then 80. The fader jumps to about 0.7 alpha and fades out once the enemy leaves,
        // staying pure red.
        Do("wait 0.5", "touch Enemy", "wait 0.1");
        Assert.Equal(90, health.Value);
        Assert.InRange(fader.color.a, 0.6f, 0.8f);
        Assert.Contains("Sound: hurt", Output);

        Do("wait 1");
        Assert.Equal(80, health.Value);
        Do("leave Enemy", "wait 0.5");
        Assert.InRange(fader.color.a, 0, 0.1f);
        Assert.Equal(0, fader.color.g);
        Do("wait 1.5");
        Assert.Equal(new Color(1, 0, 0, 0), fader.color);
    }

    [Fact]
    public void DeathSwitchesEverythingOffAndReviveBringsItBack()
    {
        Start();
        // Ten seconds in reach bring Health to 0, and the hurt sound is counted nine times. Death
        // freezes the Rigidbody completely and switches every ability off.
        Do("wait 0.5", "touch Enemy", "wait 10");
        Assert.Equal(0, Ability<Health>().Value);
        Assert.All(Player.Instance.abilities, a => Assert.False(a.gameObject.activeSelf));
        Assert.Equal(RigidbodyConstraints.FreezeAll, Player.Instance.GetComponent<Rigidbody>().constraints);
        Assert.Equal("You died.", Find<UnityEngine.UI.Text>("HUD/Info").text);
        Assert.Equal(1, PlayerPrefs.GetInt("countWinLose"));
        Assert.Equal(9, Count("Sound: hurt"));

        // ResurrectReset refills Health to 100 and restores FreezeRotation. Every ability except
        // HowlAbility is switched back on.
        Do("send Player/Health ResurrectReset", "wait 0.1");
        Assert.Equal(100, Ability<Health>().Value);
        Assert.All(Player.Instance.abilities, a => Assert.Equal(!(a is HowlAbility), a.gameObject.activeSelf));
        Assert.Equal(RigidbodyConstraints.FreezeRotation, Player.Instance.GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void SuperAttackShowsWithTheAttackAndHitsHarderByLevel()
    {
        Start();
        Do("wait 0.5", "click SuperAttack");
        Assert.Contains("SuperAttack is not shown", Output);
        // Four upgrades of shop item 3 raise the SuperAttack level before the enemy is reached.
        Do("send AbilitiesShop Upgrade 3", "send AbilitiesShop Upgrade 3", "send AbilitiesShop Upgrade 3", "send AbilitiesShop Upgrade 3");
        // The eaten meat stays in reach as a destroyed entry ahead of the enemy.
        Do("touch Meat1", "click Eat", "touch Enemy", "wait 0.1");
        Assert.True(Shown("HUD/Attack"));
        Assert.True(Shown("HUD/SuperAttack"));

        // The enemy starts at 30, so 3 left means 27 damage, and the bar reads 3/30 = 0.1.
        // Endurance falls from 100 to 75, a cost of 25.
        Do("click SuperAttack");
        var enemyHealth = GameObject.Find("Enemy").GetComponent<Animal>().GetAbility<Health>();
        Assert.Equal(3, enemyHealth.Value, 3);
        Assert.Equal(75, Ability<Endurance>().Value);
        Assert.Equal(0.1f, Find<StatBar>("HUD/EnemyHealth").Fill, 3);

        Do("leave Enemy", "wait 0.1");
        Assert.False(Shown("HUD/SuperAttack"));
    }

    [Fact]
    public void SuperAttackDoesNothingBelowItsEnduranceCost()
    {
        Start();
        // Sixteen seconds of sprinting at 5 per second leave Endurance at 20, below the 25 cost.
        // The enemy keeps all 30 Health and Endurance stays at 20.
        Do("wait 0.5", "axis 0 1", "send Player/SprintAbility Enable", "wait 16", "send Player/SprintAbility Disable");
        Do("touch Enemy", "wait 0.1", "click SuperAttack");
        Assert.Equal(30, GameObject.Find("Enemy").GetComponent<Animal>().GetAbility<Health>().Value);
        Assert.Equal(20, Ability<Endurance>().Value, 2);
    }

    [Fact]
    public void KilledEnemyInReachBecomesFoodAndIsEaten()
    {
        Start();
        // Three hits in 2.1 s cost 30 Health. The super attack plus one attack kill the 30-Health
        // enemy, which is tagged food, and eating it adds 25 Health.
        Do("wait 0.5", "touch Enemy", "wait 2.1", "click SuperAttack", "click Attack", "wait 0.2");
        Assert.Equal(70, Ability<Health>().Value);
        Assert.Equal("food", GameObject.Find("Enemy").tag);
        Assert.True(Shown("HUD/Eat"));

        Do("click Eat", "wait 0.1");
        Assert.Equal(95, Ability<Health>().Value);
        Assert.Null(GameObject.Find("Enemy"));
        Assert.False(Shown("HUD/Eat"));
    }

    [Fact]
    public void NeutralBodyIsNeverFoodAndLeavingABodyClearsTheFood()
    {
        Start();
        // A killed neutral Female keeps its neutral tag and offers no Eat. A killed Enemy sets
        // EatAbility.food, and leaving it clears food again.
        Do("wait 0.5", "touch Female", "wait 0.1", "click SuperAttack", "click Attack", "click Attack", "click Attack", "wait 0.2");
        Assert.Equal(0, GameObject.Find("Female").GetComponent<Animal>().GetAbility<Health>().Value);
        Assert.Equal("neutral", GameObject.Find("Female").tag);
        Assert.False(Shown("HUD/Eat"));

        Do("touch Enemy", "wait 0.1", "click SuperAttack", "click Attack", "wait 0.2");
        Assert.NotNull(Ability<EatAbility>().food);
        Do("leave Enemy", "wait 0.1");
        Assert.Null(Ability<EatAbility>().food);
        Assert.False(Shown("HUD/Eat"));
    }
}
