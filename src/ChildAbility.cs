using UnityEngine;

/// <summary>
/// A child of the player. Until it grows it shows the time left on its parent's timer bar, and
/// when that runs out all the children starve.
/// </summary>
public class ChildAbility : Ability
{
    public MakeChildAbility parent;
    public Animal parentFemale;
    public Transform home;
    public float childsBirthTime;
    public float starveTime = 60;

    bool grown;

    protected override void Start()
    {
        base.Start();
        childsBirthTime = Time.time;
    }

    protected override void Update()
    {
        base.Update();
        if (grown)
        {
            return;
        }
        float timeLeft = childsBirthTime + starveTime - Time.time;
        parent.childsTimerBar.Fill = timeLeft / starveTime;
        if (timeLeft <= 0)
        {
            parent.AllDie();
        }
    }

    /// <summary>
    /// Grows the body to full size and lets the parent make children again. A newborn that grows
    /// leaves childsCount, since it is saved as grown from then on.
    /// </summary>
    public void GrowUp()
    {
        if (!grown && parentFemale != null)
        {
            parent.childsCount--;
            PlayerPrefs.SetInt("childsCount", parent.childsCount);
        }
        grown = true;
        animal.transform.localScale = Vector3.one;
        parent.RemoveDeactivator(this);
    }

    void OnDestroy()
    {
        if (parent != null)
        {
            parent.RemoveDeactivator(this);
        }
    }
}
