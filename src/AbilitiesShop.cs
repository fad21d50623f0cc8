/*
 * Keeps per-skin ability upgrades and purchases in PlayerPrefs and shows them in the shop UI. On
 * enable it reads the selected skin from SkinsShop. It then loads each upgradable ability's level
 * and each buyable ability's bought flag under keys that include that skin index, and redraws the
 * bars and price labels. Upgrade charges the next level's price through GameManager, raises the
 * level and saves everything, and every fourth upgrade asks AdsControl for a delayed ad. Levels
 * that the skin grants for free are added on load and subtracted on save, so only bought levels
 * are stored.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class AbilitiesShop : MonoBehaviour
{
    /// <summary>
    /// Filled by Instance on first use through a scene search.
    /// </summary>
    private static AbilitiesShop instance;
    public bool baseUpgrade;
    public bool perSkinAbilityUpgrade;
    public int maxCountAbility;
    public BuyableAbility[] buyableAbilities;
    public UpgradableAbility[] upgradableAbilities;
    public StatAbility[] stats;

    /// <summary>
    /// Selected skin's data, read in OnEnable; its upgradableAbility list supplies the free levels.
    /// </summary>
    SkinsShop.Skin skin;
    private int selectedSkin;

    public static AbilitiesShop Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AbilitiesShop>();
            return instance;
        }
    }
    void Awake()
    {
        // Collects the upgradable abilities from child objects and runs their Awake now, so their
        // ability references exist before OnEnable loads levels into them.
        upgradableAbilities = GetComponentsInChildren<UpgradableAbility>();
        foreach(var u in upgradableAbilities)
        {
            u.Awake();
        }
    }

   private void OnEnable()
    {
        var skinsShop = SkinsShop.Instance;
        selectedSkin = skinsShop.selectedSkin;
        skin = skinsShop.skins[selectedSkin];

        LoadPlayerPrefs();
        UpdateScreen();
    }
    public void Start()
    {
        OnEnable();
        LoadPlayerPrefs();
        UpdateScreen();
    }
    string AbilityName(Ability ability, int skin)
    {
        // The key is "Ability_", the ability's full type name, "_skin" and the selectedSkin field,
        // so each skin keeps separate progress; callers append "_level" or "_bought".
        return "Ability_" + ability.GetType().FullName + "_skin" + selectedSkin;
    }

    void LoadPlayerPrefs()
    {

        foreach (var u in upgradableAbilities)
        {
            if (u.ability == null)
                u.Awake();
            // A missing key reads as 0, so a skin with no saved data starts at level 0 and
            // unbought.
            var level = PlayerPrefs.GetInt(AbilityName(u.ability, selectedSkin) + "_level");
            int freeLevels = 0;
            // Each time this entry appears in the skin's list it counts as one free level. For
            // example, an entry listed twice with a stored level of 1 gets level 3.
            for (int i = 0; i < skin.upgradableAbility.Length; i++)
            {
                if (skin.upgradableAbility[i] == u)
                {
                    freeLevels++;
                }
            }

            u.ability.level = level + freeLevels;
       
            u.ability.UpdateLevel();
        }
        foreach (var u in buyableAbilities)
        {
            u.bought = PlayerPrefs.GetInt(AbilityName(u.ability, selectedSkin) + "_bought") != 0;
            if (!u.bought)
            {
                // Unbought abilities get the shop registered as a deactivator, and bought ones
                // have it removed.
                u.ability.AddDeactivator(this);
            }
            else
            {
                u.ability.RemoveDeactivator(this);
            }
        }
    }

    void SavePlayerPrefs()
    {

        foreach (var u in upgradableAbilities)
        {
            // The same free levels added in LoadPlayerPrefs are subtracted here, so level 3 with
            // two free levels is stored as 1 and reloads as 3.
            int freeLevels = 0;
            for (int i = 0; i < skin.upgradableAbility.Length; i++)
            {
                if (skin.upgradableAbility[i] == u)
                {
                    freeLevels++;
                }
            }
            
                
            PlayerPrefs.SetInt(AbilityName(u.ability, selectedSkin) + "_level", u.ability.level - freeLevels);
            
        }
        
        foreach (var u in buyableAbilities)
        {
            PlayerPrefs.SetInt(AbilityName(u.ability, selectedSkin) + "_bought", u.bought ? 1 : 0);
        }
    }

    public void Upgrade(int index)
    {
        var upgradableAbility = upgradableAbilities[index];
        var ability = upgradableAbility.ability;
        // levelsPrices is indexed by the current level, so it needs at least maxCountAbility
        // entries. At the cap nothing is bought and only the screen is redrawn.
        if (ability.level < maxCountAbility)
        {
            var currentLevel = ability.level;
            // The level rises only if Buy returns true; otherwise the level and saved data stay
            // unchanged.
            if (GameManager.Instance.Buy(upgradableAbility.levelsPrices[currentLevel]))
            {
                LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item",  "Ability number" + index);
                ability.level++;
                ability.UpdateLevel();

                // For stat abilities the current value is raised to the new maximum after the
                // level change.
                var statAbility = ability as StatAbility;
                if (statAbility != null)
                {
                    statAbility.UpdateToMaxValue();
                }
                SavePlayerPrefs();

                // This counter persists across sessions. Counts of 4, 8, 12 and so on schedule an
                // ad 4.5 seconds later.
                var abilitiesUpgradesCount = PlayerPrefs.GetInt("abilitiesUpgradesCount") + 1;
                if (abilitiesUpgradesCount % 4 == 0)
                {
                    AdsControl.Instance.ShowDelayedAds(4.5f);

                }
                PlayerPrefs.SetInt("abilitiesUpgradesCount", abilitiesUpgradesCount);

                
            }
        }

        UpdateScreen();
    }
    
   
    void Update()
    {
        // The screen is redrawn every frame, so level changes made elsewhere show without an
        // explicit call.
        UpdateScreen();
    }

    void UpdateScreen()
    {
        
        foreach (var upgradableAbility in upgradableAbilities)
        {
            var ability = upgradableAbility.ability;

            // The bar fill is the raw level. At or above maxCountAbility the buy button and price
            // are hidden, so no price is read past the last level.
            upgradableAbility.bar.Fill = ability.level;

            if (ability.level >= maxCountAbility)
            {
                upgradableAbility.buyButton.SetActive(false);
                upgradableAbility.priceText.gameObject.SetActive(false);
            }
            else
            {
                upgradableAbility.buyButton.SetActive(true);
                upgradableAbility.priceText.gameObject.SetActive(true);
                upgradableAbility.priceText.text = upgradableAbility.levelsPrices[ability.level].ToString();
            }
        }
    }
}
