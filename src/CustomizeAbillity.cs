using LANRIDOR;
using UnityEngine;

/// <summary>
/// Skins, the twin of RiseAbillity. The saved choice and bought flags are loaded in Awake, so that
/// the skins shop finds them.
/// </summary>
public class CustomizeAbillity : Ability
{
    public Customizable[] customizable;
    public int selected;
    public GameObject startModel;

    void Awake()
    {
        selected = PlayerPrefs.GetInt("Customizable_" + GetType() + "_selected");
        // The first skin is always owned and is never saved.
        customizable[0].bought = true;
        for (int i = 1; i < customizable.Length; i++)
        {
            customizable[i].bought = PlayerPrefs.GetInt("Customizable_" + GetType() + "_" + i + "_bought") != 0;
        }
    }

    /// <summary>
    /// Puts the skin's material on every renderer of startModel and saves the choice.
    /// </summary>
    public void SetCustom(int set)
    {
        selected = set;
        foreach (var renderer in startModel.GetComponentsInChildren<Renderer>())
        {
            renderer.material = customizable[set].material;
        }
        SavePlayerPrefs();
    }

    public bool BuyCustom(int index)
    {
        if (!GameManager.Instance.Buy(customizable[index].price))
        {
            return false;
        }
        customizable[index].bought = true;
        SavePlayerPrefs();
        return true;
    }

    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("Customizable_" + GetType() + "_selected", selected);
        for (int i = 1; i < customizable.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + GetType() + "_" + i + "_bought", customizable[i].bought ? 1 : 0);
        }
    }
}
