/*
 * Starts the scene with stage 1 and skin 1 saved, then checks that all 17 abilities belong to the
 * player, that Health starts full at 120 and that only model 1 is shown, with its material.
 */
using UnityEngine;
using Xunit;

public class StartTests : Session
{
    [Fact]
    public void SceneStartsWithEveryAbilityAndTheSavedStageAndSkin()
    {
        Prefs("int Riseizable_RiseAbillity_selected 1", "int Riseizable_RiseAbillity_1_bought 1",
            "int Customizable_CustomizeAbillity_selected 1", "int Customizable_CustomizeAbillity_1_bought 1");
        Start();
        Do("wait 1");

        Assert.Equal(17, Player.Instance.abilities.Count);
        Assert.All(Player.Instance.abilities, a => Assert.Same(Player.Instance, a.animal));
        Assert.NotNull(Ability<SuperAttackAbility>());
        var health = Ability<Health>();
        Assert.Equal(120, health.maxValue);
        Assert.Equal(health.maxValue, health.Value);
        Assert.Equal(100, Ability<Endurance>().Value);
        Assert.Equal(1, Ability<RiseAbillity>().selected);
        Assert.False(Shown("Player/Model0"));
        Assert.True(Shown("Player/Model1"));
        // The player's animator is the one on the model that is shown.
        Assert.Same(Find<Animator>("Player/Model1"), Player.Instance.animator);
        Assert.Equal("grey", Find<Renderer>("Player/Model1").material.name);
    }
}
