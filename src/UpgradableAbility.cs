using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the abilities shop. The ability is the player's ability of the type named in the
/// scene.
/// </summary>
public class UpgradableAbility : MonoBehaviour
{
    public string abilityType;
    public Ability ability;
    public int[] levelsPrices;
    public StatBar bar;
    public GameObject buyButton;
    public Text priceText;

    public void Awake()
    {
        ability = Player.Instance.GetAbility(Type.GetType(abilityType));
    }
}
