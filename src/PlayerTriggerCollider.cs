using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reach of an animal. Every checker sees each object that comes into reach or leaves it.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
    public List<Ability> itemCheckers = new List<Ability>();
    public List<GameObject> collidedObjects = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        collidedObjects.Add(other.gameObject);
        foreach (var itemChecker in itemCheckers.ToArray())
        {
            itemChecker.CheckItem(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        collidedObjects.Remove(other.gameObject);
        foreach (var itemChecker in itemCheckers.ToArray())
        {
            itemChecker.UncheckItem(other.gameObject);
        }
    }
}
