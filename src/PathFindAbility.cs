/*
 * On each timed Act, turns the animal towards the target in the horizontal plane and sets the
 * MoveAbility's moveDirection to Vector3.up while farther than stopDistance, or to zero once
 * within it.
 */
using UnityEngine;

/// <summary>
/// Steers the animal's MoveAbility towards the target and stops within stopDistance of it.
/// </summary>
public class PathFindAbility : PassiveAbility
{
    public Transform target;
    public float stopDistance = 1.5f;

    MoveAbility moveAbility;

    protected override void Start()
    {
        base.Start();
        moveAbility = GetAbility<MoveAbility>();
    }

    public override void Act()
    {
        base.Act();
        if (target == null)
        {
            return;
        }
        var position = animal.transform.position;
        // XZ gives the target the animal's own height, so a difference in height does not count
        // towards stopDistance.
        var direction = target.position.XZ(position) - position;
        bool far = direction.magnitude > stopDistance;
        if (far)
        {
            animal.transform.LookAt(position + direction);
        }
        moveAbility.moveDirection = far ? Vector3.up : Vector3.zero;
    }
}
