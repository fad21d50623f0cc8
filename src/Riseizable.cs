/*
 * Serializable settings for one purchasable upgrade: its price and bought flag, optional model and
 * material swaps, and howl and child-making options.
 */
using System;
using UnityEngine;

[Serializable]
public class Riseizable
{
    public bool changeByInstantiating = true;
	public int price;
	public bool bought;
    public bool changeModel;
    public GameObject model;
    public Transform mouthPositionRise;
    public bool changeMaterial;
    public Material material;
    public bool canMakeChild;
    public bool canHowl;
    public float addAttactHowl;
    public float addTimeHowl;
    public float persentWorkStatOfBase;
}
