using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One rise stage in the rise shop.
/// </summary>
public class RiseShopItem : MonoBehaviour
{
    public RiseShop.Rise skin;
    public Riseizable riseizable;
    public Text nameText;
    public Text priceText;

    public void Initialize()
    {
        nameText.text = skin.name;
        priceText.text = riseizable.price.ToString();
    }
}
