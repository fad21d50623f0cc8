using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every ability of an animal. While an ability has a deactivator its object is switched
/// off, so it neither updates nor acts; when the last one goes it is on again.
/// </summary>
public class Ability : MonoBehaviour
{
    [HideInInspector]
    public Animal animal;
    public int level;
    public float refreshTime = 0.1f;
    public List<Object> activators = new List<Object>();
    protected List<Object> deactivators = new List<Object>();

    /// <summary>
    /// Scene 0 is the menu.
    /// </summary>
    protected bool inMenu
    {
        get { return Application.loadedLevel == 0; }
    }

    protected bool playerAbility
    {
        get { return animal is Player; }
    }

    public T GetAbility<T>() where T : Ability
    {
        return animal.GetAbility<T>();
    }

    /// <summary>
    /// Runs Start now, for children made at run time; the engine still starts them later.
    /// </summary>
    public void ForceStart()
    {
        Start();
    }

    public virtual void UpdateLevel()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void Act()
    {
    }

    public virtual bool CheckItem(GameObject item)
    {
        return false;
    }

    public virtual void UncheckItem(GameObject item)
    {
    }

    public virtual void Resurrect()
    {
    }

    public void AddActivator(Object activator)
    {
        if (!activators.Contains(activator))
        {
            activators.Add(activator);
        }
        Refresh();
    }

    public bool RemoveActivator(Object activator)
    {
        bool removed = activators.Remove(activator);
        Refresh();
        return removed;
    }

    public void ClearActivators()
    {
        activators.Clear();
        Refresh();
    }

    public void AddDeactivator(Object deactivator)
    {
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
        }
        Refresh();
    }

    public void RemoveDeactivator(Object deactivator)
    {
        deactivators.Remove(deactivator);
        Refresh();
    }

    protected virtual void Refresh()
    {
        gameObject.SetActive(deactivators.Count == 0);
    }
}
