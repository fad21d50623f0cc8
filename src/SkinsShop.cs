/*
 * Builds and runs the skin shop for the player's CustomizeAbillity. Awake clones the template item
 * once per customizable entry, pairing entry i with skins[i], then selects the skin the ability
 * already has. SelectSkin either switches to a bought skin or tries to buy it, then updates the
 * preview images and labels the chosen item. AbilitiesShop reads selectedSkin to pick its per-skin
 * save keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsShop : MonoBehaviour {

    private static SkinsShop instance;
    public Skin[] skins;
    public CustomizeAbillity customize;
    public SkinShopItem templateSkin;
    SkinShopItem[] skinsItems;
    public int selectedSkin = 0;
    public Image[] pushSelectedSkinImages;

    [System.Serializable]
    public class Skin
    {
        public Sprite sprite;
        public string name;
        public string description;
        public UpgradableAbility[] upgradableAbility;
    }

    public static SkinsShop Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<SkinsShop>();
            return instance;
        }
    }

    public void Awake()
    {
        if(instance != this)
        {
            instance = this;
        }
        customize = Player.Instance.GetAbility<CustomizeAbillity>();
        // Clones are parented next to the template, and item 0 is the template itself.
        Transform allSkins = templateSkin.transform.parent;
        templateSkin.skin = skins[0];
        templateSkin.price = customize.customizable[0].price;


      
        // skins needs at least as many entries as customize.customizable; items are built only
        // while skinsItems is null.
        if (skinsItems == null)
        {
            skinsItems = new SkinShopItem[customize.customizable.Length];
            skinsItems[0] = templateSkin;
            for (int i = 1; i < customize.customizable.Length; i++)
            {
                Skin skin = skins[i];
                Customizable customizable = customize.customizable[i];
                skinsItems[i] = Instantiate(templateSkin);
                skinsItems[i].transform.parent = allSkins;
                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].skin = skin;
                skinsItems[i].customizable = customizable;
                skinsItems[i].index = i;
            }
        }

        // Called here so the selection is applied during Awake; Unity still calls Start later,
        // which selects again.
        Start();
    }

    void Start()
    {
        SelectSkin(customize.selected);
    }

    void Update()
    {

        
    }

    public void SelectSkin(int index)
    {
        // An owned skin is selected straight away. Otherwise BuyCustom is tried, and on success
        // the item is marked bought and its price hidden; on failure selectedSkin keeps its
        // previous value.
        if (customize.customizable[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            foreach (var pushSelectedSkinImage in pushSelectedSkinImages)
            {
                pushSelectedSkinImage.sprite = skins[selectedSkin].sprite;
            }
        }
        else if (customize.BuyCustom(index))
        {
            skinsItems[index].Bought = true;
            skinsItems[index].priceText.gameObject.SetActive(false);
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            foreach (var pushSelectedSkinImage in pushSelectedSkinImages)
            {
                pushSelectedSkinImage.sprite = skins[selectedSkin].sprite;
            }
            SelectSkin(index);
        }

        // All labels are reset first, so only the selected skin ends up showing "Selected".
        foreach (var skinsItem in skinsItems)
        {
            skinsItem.stateText.text = "Select";
        }

        skinsItems[selectedSkin].stateText.text = "Selected";
    }

}
