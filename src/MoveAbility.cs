/*
 * Moves and turns the animal on each Act from moveDirection, where y drives forward or backward
 * travel and x drives turning. Travel is scaled by speed, speedMultiplyer, refreshTime and the
 * current rise stage's work stat. It can also tilt the body to the ground below and passes
 * smoothed values to the animator.
 */
using UnityEngine;

public class MoveAbility : PassiveAbility
{
    public Vector3 moveDirection;
    public float moveSpeed = 1;
    /// <summary>
    /// SprintAbility multiplies and later divides this value while sprinting.
    /// </summary>
    public float speedMultiplyer = 1;
    public float rotateSpeed = 90;
		public float maxMoveBackSpeed = 0.3f;
    public bool rotateToGround;
    public LayerMask layerMask;
    RiseAbillity riseAbillity;

    /// <summary>
    /// The animator's "moveForward" value after smoothing, exposed through Forward.
    /// </summary>
    float forward;
    public float Forward
    {
        get { return forward; }
    }

    protected override void Start()
    {
        base.Start();
        riseAbillity = GetAbility<RiseAbillity>();
    }

		public override void Resurrect ()
		{
				animal.animator.SetFloat("moveForward", 0);
		}


    public override void Act()
    {
        base.Act();

				// Backward input is cut down: y of -1 with maxMoveBackSpeed 0.3 becomes -0.3.
				if (moveDirection.y < 0) {
						moveDirection.y *= maxMoveBackSpeed;
				}

        // Limits the input vector to length 1, so (1, 1) becomes about (0.707, 0.707).
        if (moveDirection.magnitude > 1)
        {
            moveDirection.Normalize();
        }
        float persentWorkStatOfBase;
        if (riseAbillity != null)
        {
            persentWorkStatOfBase = riseAbillity.riseizable[riseAbillity.selected].persentWorkStatOfBase;
        }
        else
        {
            persentWorkStatOfBase = 1;
        }
        
        // Translate uses local space, so the move follows the animal's facing.
        animal.transform.Translate(Vector3.forward * moveDirection.y * moveSpeed * speedMultiplyer * refreshTime * persentWorkStatOfBase);				
        animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);


        if (rotateToGround)
        {
            RaycastHit hit;
            Ray ray = new Ray(animal.transform.position + Vector3.up * 0.2f, Vector3.down);
            if (Physics.Raycast(ray, out hit, 10, layerMask))
            {
                // Crossing the right axis with the ground normal gives a forward vector along the
                // slope, and LookAt with the normal as up tilts the body onto it.
                Vector3 dir = Vector3.Cross(animal.transform.right, hit.normal);
                animal.transform.LookAt(animal.transform.position + dir, hit.normal);
            }
        }
        // Moves the animator value a step of deltaTime*12 toward the target each Act, so animation
        // speed changes smoothly.
        forward = Mathf.Lerp(animal.animator.GetFloat("moveForward"), moveDirection.y * speedMultiplyer, Time.deltaTime * 12);
        animal.animator.SetFloat("moveForward", forward);
        animal.animator.SetFloat("rotate", moveDirection.x);
    }

}
