/*
 * Base component for creatures. It gathers the Ability components under it, indexes them by type
 * for lookup, keeps a map marker aligned with it and estimates its size from its renderers. Each
 * ability gets a back-reference to the animal when the list is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Animal : MonoBehaviour
{
	public enum Side
    {
        Ally,
        Neutral,
        Enemie
    }

    public Side side;

    [HideInInspector]
    public List<Ability> abilities;
    public AudioSource audioSource;
    public float size;
    public float calorific;

    void OnValidate()
    {
        // Rebuilds the list from the children and points each ability back at this animal.
        abilities = new List<Ability>(GetComponentsInChildren<Ability>());
        foreach (var ability in abilities)
        {
            ability.animal = this;
        }
    }
	public Animator animator;

    Dictionary<Type, Ability> abilitiesDictionary;

    protected void Awake()
    {
        // If the serialized list is absent, it is built here at runtime.
        if (abilities == null)
        {
            OnValidate();
        }
        abilitiesDictionary = new Dictionary<Type, Ability>();
        foreach (var ability in abilities)
        {
            // Keys are exact runtime types, so with two abilities of the same type only the first
            // is kept.
            if (!abilitiesDictionary.ContainsKey(ability.GetType()))
            {
                abilitiesDictionary.Add(ability.GetType(), ability);
            }
        }
        animator = GetComponentInChildren<Animator>();
        audioSource = GetComponentInChildren<AudioSource>();
        GetSize();
    }

    public Ability GetAbility(Type type)
    {
        Ability ability;
        if (abilitiesDictionary.TryGetValue(type, out ability))
        {
            return ability;
        }
        else
        {
            return null;
        }
    }

	public T GetAbility<T>() where T : Ability
    {
        {
            Ability ability;
            // An exact-type hit returns at once. Otherwise the list is scanned for the first
            // ability castable to T, such as a subclass, and that result is cached under
            // typeof(T); failed casts throw and are swallowed.
            if (abilitiesDictionary.TryGetValue(typeof(T), out ability))
            {
                return ability as T;
            }
        }
        foreach (var ability in abilities)
        {
            try
            {
                T a = (T)ability;
                if (a != null)
                {
                    abilitiesDictionary.Add(typeof(T), a);
                    return a;
                }
            }
            catch (Exception)
            {

            }
        }
        return null;
    }
    
	public GameObject mapMark;
    protected virtual void Update()
    {
        if (mapMark != null)
        {
            // Each frame the mark follows the animal's position through XZ and copies its
            // rotation.
            mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
            mapMark.transform.rotation = transform.rotation;
        }
    }
    protected virtual void OnDestroy()
    {
        Destroy(mapMark);
    }
    public void GetSize() {
        size = 0;
        Renderer[] rs = GetComponentsInChildren<Renderer>();
        foreach(Renderer r in rs)
        {
            // Size is the sum of each renderer's bounds diagonal, times the animator's local x
            // scale: diagonals of 1 and 2 with a scale of 0.5 give 1.5. This needs animator, which
            // Awake sets before calling.
            size += r.bounds.size.magnitude;
        }
        size *= animator.transform.localScale.x;
    }
}
