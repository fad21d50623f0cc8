/*
 * Drives the shop screens by sending messages to scene objects through the host, then checks
 * money, owned and selected state, the PlayerPrefs keys that were saved and what the screens show.
 * Each test seeds prefs before Start and waits half a second before touching the shop, since the
 * lookups run against the scene after that wait. A second Start exits the first host and starts
 * again on the same prefs file, so any value that survives it must have been saved.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Session
{
    [Fact]
    public void SkinsAreBoughtSelectedAndComeBack()
    {
        Start();
        Do("wait 0.5");
        var items = GameObject.Find("SkinsShop/Skins").GetComponentsInChildren<SkinShopItem>();
        Assert.Equal(2, items.Length);

        // Buying skin 1 charges for it and selects it at once, leaving 350; the bought item hides
        // its price.
        Do("send SkinsShop SelectSkin 1");
        Assert.Equal(350, GameManager.Instance.money);
        Assert.Equal("grey", Find<Renderer>("Player/Model0").material.name);
        Assert.Equal("Selected", items[1].stateText.text);
        Assert.Equal("Select", items[0].stateText.text);
        Assert.False(items[1].priceText.gameObject.activeSelf);
        Assert.Equal("grey", Find<Image>("SkinsShop/Selected").sprite.name);

        // Going back to the owned skin 0 costs nothing, so money stays at 350.
        Do("send SkinsShop SelectSkin 0");
        Assert.Equal(350, GameManager.Instance.money);
        Assert.Equal("brown", Find<Renderer>("Player/Model0").material.name);
        Assert.Equal("Selected", items[0].stateText.text);

        // Skin 1 is already owned here, so no charge; the restart then shows that the selection
        // and ownership were saved.
        Do("send SkinsShop SelectSkin 1");
        Start();
        Do("wait 0.5");
        Assert.Equal(1, Ability<CustomizeAbillity>().selected);
        Assert.True(Ability<CustomizeAbillity>().customizable[1].bought);
        Assert.Equal(350, GameManager.Instance.money);
    }

    [Fact]
    public void SkinShortOfMoneyStaysUnowned()
    {
        // With only 100, the purchase is refused: no charge, the selection stays at 0 and the
        // model stays brown.
        Prefs("int money 100");
        Start();
        Do("wait 0.5", "send SkinsShop SelectSkin 1");
        Assert.Equal(100, GameManager.Instance.money);
        Assert.Equal(0, Ability<CustomizeAbillity>().selected);
        Assert.False(Ability<CustomizeAbillity>().customizable[1].bought);
        Assert.Equal("brown", Find<Renderer>("Player/Model0").material.name);
        var items = GameObject.Find("SkinsShop/Skins").GetComponentsInChildren<SkinShopItem>();
        Assert.Equal("Selected", items[0].stateText.text);
        Assert.Equal("Select", items[1].stateText.text);
    }

    [Fact]
    public void UpgradeRaisesTheLevelRefillsTheStatAndFollowsOnScreen()
    {
        Start();
        // The short wait after the upgrade lets the shop screen update before the bar and the
        // price are read.
        Do("wait 0.5", "send AbilitiesShop Upgrade 0", "wait 0.1");
        var health = Ability<Health>();
        Assert.Equal(450, GameManager.Instance.money);
        Assert.Equal(1, health.level);
        // A Value of 120 right after the upgrade shows that the stat is refilled to the new
        // maximum.
        Assert.Equal(120, health.Value);
        // The key holds the skin index, so levels are saved per skin.
        Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin0_level"));
        Assert.Contains("Event: Buy Item = Ability number0", Output);
        Assert.Equal(0.25f, Find<Image>("AbilitiesShop/Health/Bar").fillAmount);
        Assert.Equal("60", Find<Text>("AbilitiesShop/Health/Price").text);

        Do("send AbilitiesShop Upgrade 2");
        // Upgrade 2 targets Sprint; the multiplier at its new level must be 1.6.
        Assert.Equal(1.6f, Ability<SprintAbility>().perLevelSpeedMultipliers[Ability<SprintAbility>().level]);
    }

    [Fact]
    public void UpgradesStopAtTheTopLevelAndWhenMoneyIsShort()
    {
        Start();
        Do("wait 0.5");
        // Only four of the five upgrades take effect, because level 4 is the top for Endurance.
        for (int i = 0; i < 5; i++)
            Do("send AbilitiesShop Upgrade 1");
        Assert.Equal(4, Ability<Endurance>().level);
        Assert.Equal(240, GameManager.Instance.money);
        Do("wait 0.1");
        // At the top level the buy button and the price are hidden.
        Assert.False(Shown("AbilitiesShop/Endurance/Buy"));
        Assert.False(Shown("AbilitiesShop/Endurance/Price"));

        for (int i = 0; i < 5; i++)
            Do("send AbilitiesShop Upgrade 0");
        // Health stops at level 3 with 60 left, which the test counts as being short of money.
        Assert.Equal(3, Ability<Health>().level);
        Assert.Equal(60, GameManager.Instance.money);
    }

    [Fact]
    public void SkinListingAnUpgradeGivesAFreeLevelThatIsNotSaved()
    {
        // Selecting owned skin 1 gives Health a free first level.
        Prefs("int Customizable_CustomizeAbillity_selected 1", "int Customizable_CustomizeAbillity_1_bought 1");
        Start();
        Do("wait 0.5");
        Assert.Equal(1, Ability<Health>().level);
        Do("send AbilitiesShop Upgrade 0");
        Assert.Equal(2, Ability<Health>().level);
        // Only the paid level is saved under the skin 1 key, not the free one.
        Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin1_level"));
    }

    [Fact]
    public void AbilityIsOnAtAStageThatHowlsOnlyForASkinThatBoughtIt()
    {
        // Howl is bought only for skin 1, so with skin 0 selected it stays off even at the new
        // stage.
        Prefs("int Ability_HowlAbility_skin1_bought 1");
        Start();
        Do("wait 0.5", "send RiseShop BuyRise", "wait 0.1");
        Assert.False(Ability<HowlAbility>().gameObject.activeSelf);
        Assert.False(Shown("HUD/Howl"));

        // The shop screen is opened again after the skin changes.
        Do("send SkinsShop SelectSkin 1");
        // Turning the shop off and on again makes it run its enable step again, so it picks up the
        // new skin.
        GameObject.Find("AbilitiesShop").SetActive(false);
        GameObject.Find("AbilitiesShop").SetActive(true);
        Do("wait 0.1");
        Assert.True(Ability<HowlAbility>().gameObject.activeSelf);
    }

    [Fact]
    public void EveryFourthPaidUpgradeShowsAnAdLater()
    {
        // The counter starts at 2, so the second paid upgrade, made after a restart, brings it to
        // 4 and sets off an ad.
        Prefs("int abilitiesUpgradesCount 2");
        Start();
        Do("wait 0.5", "send AbilitiesShop Upgrade 0", "wait 1");
        Start();
        Do("wait 0.5", "send AbilitiesShop Upgrade 0", "wait 4");
        // No ad within 4 seconds of that upgrade, but one by 4.6 seconds.
        Assert.Equal(0, Count("Ad shown"));
        Do("wait 0.6");
        Assert.Equal(1, Count("Ad shown"));
        Assert.Equal(4, PlayerPrefs.GetInt("abilitiesUpgradesCount"));
    }
}
