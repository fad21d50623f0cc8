/*
 * Decides when to show ads from persistent counters and timers, calling GBNHZshow.Instance.ShowNow
 * to display them. The pause, upgrade, map-open and win/lose counters are stored in PlayerPrefs,
 * so their cadence survives restarts. Update adds a timed ad in free mode when the player has not
 * been damaged recently. The single instance is kept across scene loads.
 */
using LANRIDOR;
using System.Collections;
using UnityEngine;

public class AdsControl : MonoBehaviour
{
    private int countPauses;
    private int countUpgrades;
    private int countWinLose;

    private static AdsControl _instance;

    private float lastAds;

	public static AdsControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsControl>();
                if (_instance == null)
                {
                    // If no instance is in the scene, one is created on a new GameObject.
                    _instance = new GameObject("AdsControl", typeof(AdsControl)).GetComponent<AdsControl>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        // The first instance registers itself, and any later duplicate deactivates its own
        // GameObject.
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            gameObject.SetActive(false);
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        countWinLose = PlayerPrefs.GetInt("countWinLose", 0);
        // Cached for Update's recent-damage check, so a Player with a Health ability must exist
        // when Start runs.
        playerHealth = Player.Instance.GetAbility<Health>();
    }

    public void CountPauses()
    {
        countPauses = PlayerPrefs.GetInt("adsCountPauses") + 1;
        // Shows an ad on every third pause; the count is saved after the check.
        if (countPauses % 3 == 0)
        {
            GBNHZshow.Instance.ShowNow();
        }

        PlayerPrefs.SetInt("adsCountPauses", countPauses);
    }

    public void CountUpgrades()
    {
        countUpgrades = PlayerPrefs.GetInt("adsCountUpgrades") + 1;
        if (countUpgrades % 4 == 0)
        {
            GBNHZshow.Instance.ShowNow();
        }

        PlayerPrefs.SetInt("adsCountUpgrades", countUpgrades);
    }
    public void CountMaps()
    {
        if (!MissionManager.Instance.missionMode)
        {
            var mapOpensCount = PlayerPrefs.GetInt("mapOpensCount") + 1;
            // Only outside mission mode, an ad is shown on every tenth map open.
            if (mapOpensCount % 10 == 0)
            {
                ShowAds();
            }
            PlayerPrefs.SetInt("mapOpensCount", mapOpensCount);
        }
    }

    public void CountWinLose()
    {
        // The counter cycles 0, 1, 2. The call that finds 2 shows an ad and resets it, so every
        // third win or loss shows one.
        if (countWinLose == 2)
        {
            GBNHZshow.Instance.ShowNow();
            countWinLose = 0;
            PlayerPrefs.SetInt("countWinLose", countWinLose);
        }
        else
        {
            countWinLose++;
            PlayerPrefs.SetInt("countWinLose", countWinLose);
        }
    }

    void ShowAds()
    {
        lastAds = Time.realtimeSinceStartup;
        GBNHZshow.Instance.ShowNow();
    }

    public float lastFreeModeAds = 0;

    Health playerHealth;

    public void Update()
    {
        if (MissionManager.Instance != null)
        {
            if (!MissionManager.Instance.missionMode)
            {
                // Needs 150 seconds since the last timed ad and 10 seconds past
                // playerHealth.lastDamage. Because lastFreeModeAds starts at 0, the first timed ad
                // can come 150 seconds after startup.
                if (lastFreeModeAds + 150 < Time.realtimeSinceStartup)
                {
                    if (playerHealth.lastDamage + 10 < Time.realtimeSinceStartup)
                    {
                        lastFreeModeAds = Time.realtimeSinceStartup;
                        ShowAds();
                    }
                }
            }
        }
    }

    public void ShowDelayedAds(float delay)
    {
        StartCoroutine(ShowDelayedAdsCoroutine(delay));

    }

    IEnumerator ShowDelayedAdsCoroutine(float delay)
    {
        // Real time is used, so the wait still runs while Time.timeScale is 0.
        var t = Time.realtimeSinceStartup + delay;
        while (t > Time.realtimeSinceStartup)
        { 
            yield return 0; 
        }        

        ShowAds();
    }

}
