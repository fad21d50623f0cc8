/*
 * Checks the rise stages bought through RiseShop. Each purchase spends money, swaps the active
 * model, animator, mouth and skin, changes which abilities are on, and updates the shop text.
 * Stage 1 halves damage and doubles speed, while stage 2 takes no damage, spends no Endurance and
 * offers a reset. The selected stage and the bought flags come back after a new Start.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RiseTests : Session
{
    [Fact]
    public void BuyingTheNextStageChangesModelMouthSkinAndAbilities()
    {
        // With mission 3 and the Howl skin flag preset, the purchase reports the Grow mission
        // complete and the new model's material is brown.
        Prefs("int mission 3", "int Ability_HowlAbility_skin0_bought 1");
        Start();
        Do("wait 0.5", "touch Meat1", "click Grab");
        Assert.Equal(GameObject.Find("Player/Model0/Mouth").transform.position, GameObject.Find("Player/Model0/Mouth/Meat1").transform.position);
        Assert.False(Ability<HowlAbility>().gameObject.activeSelf);

        // Buying moves the grabbed meat to the new model's mouth and takes Player.size from the
        // new renderer's bounds.
        Do("send RiseShop BuyRise");
        Assert.Equal(350, GameManager.Instance.money);
        Assert.Contains("Event: Buy Item = Wolf rise1", Output);
        Assert.Equal(1, Ability<RiseAbillity>().selected);
        Assert.False(Shown("Player/Model0"));
        Assert.Same(Find<Animator>("Player/Model1"), Player.Instance.animator);
        Assert.Equal(Find<Renderer>("Player/Model1").bounds.size.magnitude, Player.Instance.size, 4);
        Assert.Equal(GameObject.Find("Player/Model1/Mouth").transform.position, Ability<GrabAbility>().foodInMouth.transform.position);
        Assert.Equal("brown", Find<Renderer>("Player/Model1").material.name);
        Assert.True(Ability<HowlAbility>().gameObject.activeSelf);
        Assert.Equal("Mission complete: Grow", Find<Text>("HUD/Info").text);
        Assert.Equal(0, MissionManager.Instance.current);
        Assert.Equal("Wolf", Find<Text>("RiseShop/Current/Name").text);
        Assert.Equal("Ghost", Find<Text>("RiseShop/Next/Name").text);
        Assert.Equal("300", Find<Text>("RiseShop/Price").text);
    }

    [Fact]
    public void StageMadeByInstantiatingAnimatesAndWearsTheSkinOnItsNewModel()
    {
        Start();
        Do("wait 0.5");
        // The stage's model is then an active prefab.
        Ability<RiseAbillity>().riseizable[1].changeByInstantiating = true;
        Ability<RiseAbillity>().riseizable[1].model.SetActive(true);
        Do("send RiseShop BuyRise");
        var model = Ability<RiseAbillity>().startModel;
        Assert.Equal("Model1(Clone)", model.name);
        Assert.Same(model.GetComponent<Animator>(), Player.Instance.animator);
        Assert.Equal("brown", model.GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void ShortOfMoneyTheStageStays()
    {
        Prefs("int money 100");
        Start();
        // With only 100 money, buying changes nothing and logs no event.
        Do("wait 0.5", "send RiseShop BuyRise");
        Assert.Equal(100, GameManager.Instance.money);
        Assert.Equal(0, Ability<RiseAbillity>().selected);
        Assert.True(Shown("Player/Model0"));
        Assert.DoesNotContain("Event:", Output);
    }

    [Fact]
    public void StageDividesDamageAndMultipliesSpeed()
    {
        Start();
        // After stage 1 a hit costs 5 instead of 10, and one second forward covers 4 instead of 2.
        Do("wait 0.5", "send RiseShop BuyRise", "touch Enemy", "wait 0.1");
        Assert.Equal(95, Ability<Health>().Value);
        Do("leave Enemy", "axis 0 1", "wait 1");
        Assert.Equal(4, Player.Instance.transform.position.z, 2);
    }

    [Fact]
    public void GhostStageTakesNoDamageSpendsNoEnduranceAndResets()
    {
        Start();
        Do("wait 0.5");
        Assert.True(Shown("GhostAlly"));
        // Two purchases reach stage 2, which hides GhostAlly and the shadow and switches off
        // grabbing, eating, drinking and making children.
        Do("send RiseShop BuyRise", "send RiseShop BuyRise", "wait 0.1");
        Assert.Equal(2, Ability<RiseAbillity>().selected);
        Assert.False(Shown("GhostAlly"));
        Assert.False(Shown("Player/Shadow"));
        Assert.False(Ability<GrabAbility>().gameObject.activeSelf);
        Assert.False(Ability<EatAbility>().gameObject.activeSelf);
        Assert.False(Ability<DrinkAbility>().gameObject.activeSelf);
        Assert.False(Ability<MakeChildAbility>().gameObject.activeSelf);

        // Contact with the enemy and 1.1 s of sprinting leave Health and Endurance at 100.
        Do("touch Enemy", "axis 0 1", "send Player/SprintAbility Enable", "wait 1.1");
        Assert.Equal(100, Ability<Health>().Value);
        Assert.Equal(100, Ability<Endurance>().Value);

        Assert.True(Shown("RiseShop/ResetButton"));
        Assert.False(Shown("RiseShop/Price"));
        // At the last stage BuyRise opens the reset panel. ResetSide returns to stage 0, clears
        // the bought flags and brings back GhostAlly and eating.
        Do("send RiseShop BuyRise");
        Assert.True(Shown("RiseShop/ResetPanel"));
        Do("send RiseShop ResetSide");
        Assert.Equal(0, Ability<RiseAbillity>().selected);
        Assert.False(Ability<RiseAbillity>().riseizable[1].bought);
        Assert.False(Ability<RiseAbillity>().riseizable[2].bought);
        Assert.True(Shown("GhostAlly"));
        Assert.True(Ability<EatAbility>().gameObject.activeSelf);
    }

    [Fact]
    public void StageAndBoughtFlagsComeBack()
    {
        Start();
        // Money stays at 350 across the restart.
        Do("wait 0.5", "send RiseShop BuyRise");
        Start();
        Do("wait 0.5");
        Assert.Equal(1, Ability<RiseAbillity>().selected);
        Assert.True(Ability<RiseAbillity>().riseizable[1].bought);
        Assert.False(Ability<RiseAbillity>().riseizable[2].bought);
        Assert.True(Shown("Player/Model1"));
        Assert.Equal(350, GameManager.Instance.money);
    }
}
