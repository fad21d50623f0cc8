/*
 * Covers both ways to sleep: clicking Sleep at Home, or falling asleep when sleepiness runs low.
 * Each run checks the screen fade, which abilities are switched off, that time stops for a while
 * and then runs again, and what comes back afterwards.
 */
using UnityEngine;
using Xunit;

public class SleepTests : Session
{
    [Fact]
    public void SleepAtHomeFreezesTimeThenRestoresWhatItSwitchedOff()
    {
        Start();
        var sleepiness = Ability<Sleepinness>();
        // After touching Home, the Sleep button appears.
        Do("wait 10", "touch Home", "wait 0.1");
        Assert.True(Shown("HUD/Sleep"));

        Do("click Sleep", "wait 1");
        Assert.Equal(Color.black, Find<UnityEngine.UI.Image>("HUD/ScreenFader").color);
        Assert.False(Ability<Health>().gameObject.activeSelf);
        Assert.False(sleepiness.gameObject.activeSelf);
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        var frozen = Time.time;
        Do("wait 5");
        // With timeScale at 0, Time.time does not move.
        Assert.Equal(frozen, Time.time);

        Do("wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(sleepiness.Value, 99, 100);
        // Every ability is back on except Howl, which stays off.
        Assert.All(Player.Instance.abilities, a => Assert.Equal(!(a is HowlAbility), a.gameObject.activeSelf));

        Do("leave Home", "wait 0.1");
        Assert.False(Shown("HUD/Sleep"));
    }

    [Fact]
    public void LowSleepinessPutsThePlayerToSleepWhereItStands()
    {
        Start();
        var sleepiness = Ability<Sleepinness>();
        Do("wait 178");
        // After 178 seconds sleepiness is close to 11 and the damage fader has turned white as a
        // warning.
        Assert.Equal(11, sleepiness.Value, 1);
        Assert.Equal(Color.white, Find<UnityEngine.UI.Image>("HUD/DamageFader").color);

        Do("wait 4");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Ability<Endurance>().gameObject.activeSelf);
        // Health's Resurrect clears the damage fader, which starts white.
        Assert.Equal(new Color(1, 0, 0, 0), Find<UnityEngine.UI.Image>("HUD/DamageFader").color);

        Do("wait 6");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(sleepiness.Value, 38, 40);
        // The player wakes at the origin.
        Assert.Equal(Vector3.zero, Player.Instance.transform.position);
    }
}
