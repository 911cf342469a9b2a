/*
 * Drives a kinematic platform through waypoints on physics ticks and carries dynamic bodies
 * standing on it by shifting them by the platform's own step. Collision callbacks add bodies whose
 * centre is at or above the platform's and remove them on exit. An optional Maskable decides
 * whether the platform is solid. When it is not, riders are dropped, and movement halts if
 * pauseWhenNotSolid is set. At each waypoint the platform waits waitTime, then either wraps or
 * ping-pongs to the next waypoint.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MovingPlatform : MonoBehaviour
{
    [SerializeField] private UnityEngine.Transform[] waypoints;
    [SerializeField] private float speed = 2f;
    [SerializeField] private float waitTime;
    [SerializeField] private bool loop = true;
    [SerializeField] private bool pauseWhenNotSolid;

    private Rigidbody2D rb;
    private Maskable maskable;
    private int currentWaypointIndex = 0;
    private int direction = 1;
    private float waitTimer;
    /// <summary>
    /// A set, so a body is held once even though Enter and Stay both add it on every contact tick.
    /// </summary>
    private readonly HashSet<Rigidbody2D> riders = new HashSet<Rigidbody2D>();

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.interpolation = RigidbodyInterpolation2D.Interpolate;
        maskable = GetComponent<Maskable>();
    }

    private void OnEnable()
    {
        if (maskable != null)
        {
            maskable.OnSolidChanged += HandleSolidChanged;
            // Syncs with the current state on enable, clearing riders if the platform is already
            // not solid.
            HandleSolidChanged(maskable.IsSolid);
        }
    }

    private void OnDisable()
    {
        if (maskable != null)
        {
            maskable.OnSolidChanged -= HandleSolidChanged;
        }
    }

    private void HandleSolidChanged(bool isSolid)
    {
        if (!isSolid)
        {
            riders.Clear();
        }
    }

    private void FixedUpdate()
    {
        if (waypoints == null || waypoints.Length == 0)
        {
            return;
        }

        // A platform without Maskable always counts as solid.
        bool isCollider = maskable == null || maskable.IsSolid;
        if (!isCollider)
        {
            riders.Clear();
            if (pauseWhenNotSolid)
            {
                return;
            }
        }

        // Wait at waypoint if in wait state
        if (waitTimer > 0)
        {
            // Counts down in fixed steps, with no movement on those ticks.
            waitTimer -= Time.fixedDeltaTime;
            return;
        }

        Vector2 currentPos = rb.position;
        Vector2 targetPos = waypoints[currentWaypointIndex].position;

        // Move toward target
        Vector2 nextPos = Vector2.MoveTowards(currentPos, targetPos, speed * Time.fixedDeltaTime);
        // The step actually taken, so riders shift by exactly what the platform moved.
        Vector2 delta = nextPos - currentPos;

        rb.MovePosition(nextPos);

        if (isCollider && delta != Vector2.zero)
        {
            foreach (Rigidbody2D rider in riders)
            {
                if (rider == null) continue;
                // MovePosition lets physics see the rider's displacement; destroyed riders are
                // skipped.
                rider.MovePosition(rider.position + delta);
            }
        }

        // Check if we reached the target
        if ((targetPos - nextPos).sqrMagnitude < 0.0001f)
        {
            // Move to next waypoint
            currentWaypointIndex += direction;

            // Check bounds
            if (currentWaypointIndex >= waypoints.Length || currentWaypointIndex < 0)
            {
                // Looping wraps the overshot index; with 3 waypoints, 3 becomes 0.
                if (loop)
                {
                    // Loop around
                    currentWaypointIndex = (currentWaypointIndex + waypoints.Length) % waypoints.Length;
                }
                else
                {
                    // Ping-pong back
                    direction *= -1;
                    // Steps back two from the overshoot so the next target is the neighbour of the
                    // end point. Example: with 3 waypoints, index 3 and direction -1 give 3 - 2 =
                    // 1.
                    currentWaypointIndex = Mathf.Clamp(currentWaypointIndex + direction * 2, 0, waypoints.Length - 1);
                }
            }

            // The wait starts once per reached waypoint; a waitTime of 0 means no pause.
            waitTimer = waitTime;
        }
    }

    private void TryAddRider(Collision2D collision)
    {
        Rigidbody2D other = collision.rigidbody;
        // Kinematic and static bodies are never carried.
        if (other == null || other.bodyType != RigidbodyType2D.Dynamic)
        {
            return;
        }

        // Only carry objects that are on top of the platform.
        if (other.position.y >= rb.position.y)
        {
            riders.Add(other);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        TryAddRider(collision);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        TryAddRider(collision);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        Rigidbody2D other = collision.rigidbody;
        if (other != null)
        {
            // Once contact ends, the body is no longer carried.
            riders.Remove(other);
        }
    }
}
