using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin in the skins shop.
/// </summary>
public class SkinShopItem : MonoBehaviour
{
    public SkinsShop.Skin skin;
    public int price;
    public Customizable customizable;
    public int index;
    public Text priceText;
    public Text stateText;

    public bool Bought { get; set; }
}
