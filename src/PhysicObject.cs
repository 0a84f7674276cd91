using UnityEngine;

/// <summary>
/// The base of the player. Update asks ComputeVelocity for this frame's targetVelocity. FixedUpdate
/// adds gravity, takes x from targetVelocity and moves the Rigidbody2D, horizontally then
/// vertically, stopping a shell's width short of what its casts hit. Landing on a surface that
/// faces up makes it grounded and ends the fall.
/// </summary>
public class PhysicObject : MonoBehaviour
{
    public float gravityModifier = 1f;
    public float minGroundNormalY = 0.65f;

    protected Vector2 targetVelocity;
    protected bool grounded;
    protected Vector2 velocity;
    protected Rigidbody2D rb2d;
    protected ContactFilter2D contactFilter;
    protected RaycastHit2D[] hitBuffer = new RaycastHit2D[16];

    protected const float minMoveDistance = 0.001f;
    protected const float shellRadius = 0.01f;

    void OnEnable()
    {
        rb2d = GetComponent<Rigidbody2D>();
        contactFilter.useTriggers = false;
    }

    void Update()
    {
        targetVelocity = Vector2.zero;
        ComputeVelocity();
    }

    protected virtual void ComputeVelocity()
    {
    }

    void FixedUpdate()
    {
        velocity += gravityModifier * Physics2D.gravity * Time.deltaTime;
        velocity.x = targetVelocity.x;
        grounded = false;

        Vector2 deltaPosition = velocity * Time.deltaTime;
        Movement(new Vector2(deltaPosition.x, 0), false);
        Movement(new Vector2(0, deltaPosition.y), true);
    }

    void Movement(Vector2 move, bool yMovement)
    {
        float distance = move.magnitude;
        if (distance > minMoveDistance)
        {
            int count = rb2d.Cast(move, contactFilter, hitBuffer, distance + shellRadius);
            for (int i = 0; i < count; i++)
            {
                if (yMovement && hitBuffer[i].normal.y > minGroundNormalY)
                {
                    grounded = true;
                    velocity.y = 0;
                }
                distance = Mathf.Min(distance, hitBuffer[i].distance - shellRadius);
            }
            rb2d.position = rb2d.position + move.normalized * Mathf.Max(distance, 0);
        }
    }
}
