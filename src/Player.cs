/*
 * After the Animal update each frame, copies the Horizontal and Vertical axes into the
 * MoveAbility's moveDirection as x and y, with z zero.
 */
using UnityEngine;

/// <summary>
/// The player's animal, moved by the joystick axes.
/// </summary>
public class Player : Animal
{
    static Player instance;
    MoveAbility moveAbility;

    /// <summary>
    /// The player is cached after the first scene search. Once it is destroyed, it compares equal
    /// to null, so the next read searches again.
    /// </summary>
    public static Player Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<Player>();
            return instance;
        }
    }

    void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
    }

    protected override void Update()
    {
        base.Update();
        moveAbility.moveDirection = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
    }
}
