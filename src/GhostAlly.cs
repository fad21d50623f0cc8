using UnityEngine;

/// <summary>
/// The ghost partner. Instance is kept while it is hidden.
/// </summary>
public class GhostAlly : MonoBehaviour
{
    public static GhostAlly Instance;

    void Awake()
    {
        Instance = this;
    }
}
