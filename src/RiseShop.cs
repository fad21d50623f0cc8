/*
 * Drives the rise-stage shop for the player's RiseAbillity. Stages are bought in order: BuyRise
 * asks for the next index, SelectSkin buys it if needed, and ApplyText redraws two item cards and
 * the next price. Once the last stage is selected, the buy button is swapped for a reset button
 * that clears progress through ResetSide.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RiseShop : MonoBehaviour
{
    private static RiseShop instance;
    public Rise[] skinsRise;
    public Text textButton;
    public GameObject ButtonWithText;
    public GameObject ResetButton;
    public GameObject ResetPanel;

    public RiseAbillity customize;
    public RiseShopItem templateSkin;
    public RiseShopItem[] skinsItems;
    public int selectedSkin = 0;

    bool buyAllRise = false;

    [System.Serializable]
    public class Rise
    {
        public Sprite sprite;
        public string name;
        public string description;
    }

    public static RiseShop Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<RiseShop>();
            return instance;
        }
    }

    public void Awake()
    {
        // Awake makes this the instance even if another one was cached.
        if (instance != this)
        {
            instance = this;
        }
    }

    void Start()
    {
        textButton = ButtonWithText.gameObject.GetComponent<Text>();
        // Stages come from the player's RiseAbillity, which must exist when Start runs.
        customize = Player.Instance.GetAbility<RiseAbillity>();

        SelectSkin(customize.selected);


        ApplyText();
    }
    void Update()
    {
    }

    public void BuyRise()
    {
        if (buyAllRise == false)
        {
            int index = selectedSkin + 1;

            SelectSkin(index);
            ApplyText();
        }
        else
        {
            // After the last stage, the button opens the reset panel instead of buying.
            ResetPanel.gameObject.SetActive(true);
        }
    }
    public void SelectSkin(int index)
    {
        // An owned stage is selected directly. Otherwise BuyCustom is tried, and if it returns
        // false the selection stays unchanged.
        if (customize.riseizable[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);

        }
        else if (customize.BuyCustom(index))
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SelectSkin(index);
        }




    }

    public void ApplyText()
    {
        // The price and both cards wrap with modulo: with 4 stages and stage 3 selected, the label
        // shows stage 0's price and the cards show stages 3 and 0.
        textButton.text = customize.riseizable[(selectedSkin + 1) % customize.riseizable.Length].price.ToString();
        for (int i = 0; i < 2; i++)
        {
            int index = (selectedSkin + i) % customize.riseizable.Length;
            RiseShopItem skinsItem = skinsItems[i];
            Rise skin = skinsRise[index];
            Riseizable riseizable = customize.riseizable[index];
            skinsItem.skin = skin;
            skinsItem.riseizable = riseizable;
            skinsItem.Initialize();
        }
        // Reaching the last stage swaps in the reset button and makes BuyRise open the reset
        // panel.
        if (selectedSkin+1 == customize.riseizable.Length)
        {
            AciveReset(true);
            buyAllRise = true;
        }
    }
    public void AciveReset(bool value)
    {
        ButtonWithText.gameObject.SetActive(!value);
        ResetButton.gameObject.SetActive(value);
    }
    public void ResetSide()
    {
        AciveReset(false);
        buyAllRise = false;
        // Selection returns to stage 0 before ApplyText, and then the ability's own rise state is
        // reset.
        selectedSkin = 0;
        ApplyText();
        ResetPanel.gameObject.SetActive(false);
        customize.ResetRise();
    }
}
