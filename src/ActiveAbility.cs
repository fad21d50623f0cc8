using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An ability used through a HUD button. The button is shown while the ability is active, and a
/// click on it acts.
/// </summary>
public class ActiveAbility : Ability
{
    public Button button;
    public Sprite buttonSprite;

    public bool active
    {
        get { return activators.Count > 0 && deactivators.Count == 0; }
    }

    void Awake()
    {
        if (button != null)
        {
            button.onClick.AddListener(Act);
        }
    }

    protected override void Start()
    {
        base.Start();
        Refresh();
    }

    protected override void Refresh()
    {
        base.Refresh();
        if (button != null)
        {
            button.gameObject.SetActive(active);
        }
    }
}
