/*
 * Checks when ads appear by driving a Session with Start runs, Do command strings and preset
 * PlayerPrefs, then counting "Ad shown" lines. Pause and upgrade counts carry over from one run
 * into the next. Map openings are counted only in a Start(true) run, and every third round end
 * shows an ad. Timed ads come only in Start(true) runs, and AdsControl keeps a single active
 * instance.
 */
using UnityEngine;
using Xunit;

public class AdsTests : Session
{
    [Fact]
    public void PausesShowAnAdEveryThirdAndUpgradesEveryFourthAcrossRuns()
    {
        // The first run only builds up counts, two pauses and two upgrades, and asserts nothing;
        // the second Start keeps those counts.
        Start();
        Do("send AdsControl CountPauses", "send AdsControl CountPauses", "send AdsControl CountUpgrades", "send AdsControl CountUpgrades");
        Start();
        // This is the third pause overall, so one ad shows. The fourth upgrade then gives the
        // second ad, and three more pauses reach the next third pause for the third ad.
        Do("send AdsControl CountPauses");
        Assert.Equal(1, Count("Ad shown"));
        Do("send AdsControl CountUpgrades", "send AdsControl CountUpgrades");
        Assert.Equal(2, Count("Ad shown"));
        Do("send AdsControl CountPauses", "send AdsControl CountPauses", "send AdsControl CountPauses");
        Assert.Equal(3, Count("Ad shown"));
    }

    [Fact]
    public void MapOpeningsCountOnlyInFreeMode()
    {
        Start();
        for (int i = 0; i < 10; i++)
            Do("send AdsControl CountMaps");
        // After a plain Start, ten map openings leave the saved mapOpensCount at zero.
        Assert.Equal(0, PlayerPrefs.GetInt("mapOpensCount"));
        Start(true);
        for (int i = 0; i < 9; i++)
            Do("send AdsControl CountMaps");
        Assert.Equal(0, Count("Ad shown"));
        Do("send AdsControl CountMaps");
        Assert.Equal(1, Count("Ad shown"));
    }

    [Fact]
    public void EveryThirdRoundEndShowsAnAd()
    {
        // Starting the counter at 1 makes the first death the second round end and the next death
        // the third. The third shows the ad and resets the counter to 0.
        Prefs("int countWinLose 1");
        Start();
        Do("wait 0.5", "touch Enemy", "wait 10", "send Player/Health ResurrectReset");
        Assert.Equal(0, Count("Ad shown"));
        Do("touch Enemy", "wait 10");
        Assert.Equal(1, Count("Ad shown"));
        Assert.Equal(0, PlayerPrefs.GetInt("countWinLose"));
    }

    [Fact]
    public void FreeModeTimedAdsWaitForSpacingAndQuiet()
    {
        Start(true);
        // Contact ends near 145.1 s. At 154.6 s no ad has shown and at 155.1 s one has, and the
        // next one needs another 150 s.
        Do("wait 145", "touch Enemy", "wait 0.1", "leave Enemy", "wait 9.5");
        Assert.Equal(0, Count("Ad shown"));
        Do("wait 0.5");
        Assert.Equal(1, Count("Ad shown"));
        Do("wait 149");
        Assert.Equal(1, Count("Ad shown"));
        Do("wait 1");
        Assert.Equal(2, Count("Ad shown"));
    }

    [Fact]
    public void MissionModeHasNoTimedAds()
    {
        Start();
        Do("wait 320");
        Assert.Equal(0, Count("Ad shown"));
    }

    [Fact]
    public void SecondAdsControlIsSwitchedOffAndOneIsMadeWhenNoneIsLeft()
    {
        Start();
        var first = AdsControl.Instance;
        // A second AdsControl is switched off as soon as it is created, and Instance still returns
        // the first. After the first is destroyed, Instance returns an active object named
        // AdsControl.
        var second = new GameObject("Second", typeof(AdsControl));
        Assert.False(second.activeSelf);
        Assert.Same(first, AdsControl.Instance);

        Object.Destroy(first.gameObject);
        Assert.NotNull(AdsControl.Instance);
        Assert.Equal("AdsControl", AdsControl.Instance.gameObject.name);
        Assert.True(AdsControl.Instance.gameObject.activeSelf);
    }
}
