using System;
using UnityEngine;

/// <summary>
/// One skin of CustomizeAbillity.
/// </summary>
[Serializable]
public class Customizable
{
    public int price;
    public bool bought;
    public Material material;
}
