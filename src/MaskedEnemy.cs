/*
 * An enemy that exists only while the active mask matches its colour. It stays pinned to its
 * starting x and slides vertically inside a box to line up with the player, firing on a timer when
 * the player is near. Mask changes flow through UpdateMaskState into SetActiveState, which toggles
 * the renderer, colliders and isActive and reloads the shot timer. FixedUpdate moves and Update
 * shoots, and both depend on isActive.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using System;
using FMOD.Studio;
using FMODUnity;
[RequireComponent(typeof(Rigidbody2D))]
public class MaskedEnemy : MonoBehaviour
{
    [SerializeField]
    private MaskColors maskColors;

    [Header("Movement Settings")]
    [SerializeField]
    private BoxCollider2D movementBounds;
    [SerializeField]
    private float moveSpeed = 2f;
    [SerializeField]
    private float yPadding = 0.05f;
    [SerializeField]
    private float stopDistance = 0.05f;
    [SerializeField]
    private bool pauseWhenInactive = true;

    [Header("Shooting Settings")]
    [SerializeField]
    private UnityEngine.Transform firePoint;
    [SerializeField]
    private GameObject projectilePrefab;
    [SerializeField]
    private float shootInterval = 2f;
    [SerializeField]
    private float bulletSpeed = 5f;
    [SerializeField]
    private float initialDelay = .2f;

    private float shootTimer;
    private bool isActive;

    private float minY;
    private float maxY;
    private float fixedX;

    private MaskManager maskManager;
    private Renderer objectRenderer;
    private Collider2D[] objectColliders;
    private Rigidbody2D rb;
    private UnityEngine.Transform player;

    
    private void Awake()
    {
        objectRenderer = GetComponentInChildren<Renderer>();
        objectColliders = GetComponents<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.gravityScale = 0f;
        rb.freezeRotation = true;
        rb.interpolation = RigidbodyInterpolation2D.Interpolate;
        // The x read here is kept for good; every later clamp and move rewrites x to it.
        fixedX = rb.position.x;


        RecalculateBounds();
        ClampIntoZone();
        GameObject playerobj = GameObject.FindGameObjectWithTag("Player");
        if(playerobj != null)
        {
            // Tracking uses the player's child named Pivot. If it is missing, player stays null
            // and FixedUpdate never moves the enemy.
            player = playerobj.transform.Find("Pivot");
        }
        else
        {
            Debug.LogError("Player not found");
        }
        // Starts hidden and inactive. OnEnable, which runs after Awake, then applies the real mask
        // state.
        SetActiveState(false);
    }

    private void OnValidate()
    {
        if (movementBounds != null)
            RecalculateBounds();
    }

    private void OnEnable()
    {
        maskManager = MaskManager.Instance;
        if (maskManager != null)
        {
            maskManager.OnMaskChanged += UpdateMaskState;
            UpdateMaskState(maskManager.ActiveMask);
        }
    }

    private void OnDisable()
    {
        if (maskManager != null)
        {
            maskManager.OnMaskChanged -= UpdateMaskState;
            maskManager = null;
        }
    }

    private void RecalculateBounds()
    {
        if (movementBounds == null)
        {
            minY = float.NegativeInfinity;
            maxY = float.PositiveInfinity;
            return;
        }

        Bounds b = movementBounds.bounds;
        minY = b.min.y + yPadding;
        maxY = b.max.y - yPadding;

        // Padding larger than half the box height would invert the range. For example, box y 0 to
        // 0.08 with padding 0.05 gives 0.05 over 0.03, so both collapse to the middle, 0.04.
        if (minY > maxY)
        {
            float midY = (b.min.y + b.max.y) * 0.5f;
            minY = maxY = midY;
        }
    }

    private void ClampIntoZone()
    {
        Vector2 p = rb.position;
        p.x = fixedX;
        p.y = Math.Clamp(p.y, minY, maxY);
        rb.position = p;
    }

    private void UpdateMaskState(MaskColors activeMask)
    {
        bool sameMask =
            activeMask != MaskColors.None &&
            (maskColors & activeMask) != 0;

        SetActiveState(sameMask);
    }

    private void SetActiveState(bool active)
    {
        isActive = active;

        if (objectRenderer != null)
            objectRenderer.enabled = active;

        foreach (Collider2D col in objectColliders)
        {
            if (col != null)
                col.enabled = active;
        }

        // Activation reloads the timer with initialDelay, so the first shot comes shortly after
        // the colour matches rather than at once.
        shootTimer = isActive ? initialDelay : 0f;

    }

    private void FixedUpdate()
    {
        // With pauseWhenInactive off, the enemy keeps tracking the player while hidden.
        if (pauseWhenInactive && !isActive)
        {
            return;
        }

        if (player == null)
        {
            return;
        }

        float currentY = rb.position.y;

        float targetY = Mathf.Clamp(player.position.y, minY, maxY);

        // Targets within stopDistance count as reached, which keeps the enemy still near the
        // player's height.
        if (Mathf.Abs(targetY - currentY) <= stopDistance)
        {
            targetY = currentY;
        }

        // The step is capped at moveSpeed × fixedDeltaTime, for example 2 × 0.02 = 0.04 units per
        // physics step.
        float nextY = Mathf.MoveTowards(
            currentY,
            targetY,
            moveSpeed * Time.fixedDeltaTime
        );

        rb.MovePosition(new Vector2(fixedX, nextY));
    }

    [SerializeField]
    private float FireDistance = 10f;
    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        if (projectilePrefab == null || firePoint == null)
        {
            return;
        }

        shootTimer -= Time.deltaTime;

        if (shootTimer > 0f)
        {
            return;
        }
        // Range is measured to the tagged player object itself, not to the Pivot used for
        // tracking.
        if(Vector3.Distance(gameObject.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < FireDistance)
        {
            Fire();
        }

        

        // Adding rather than resetting keeps the cadence, so a timer at -0.01 becomes 1.99. The
        // interval is added even when the player is out of range, so range is checked again one
        // interval later.
        shootTimer += shootInterval;
    }

    [SerializeField]
    private string FireSoundRoute;

    [SerializeField]
    private float FireVolume = 0.5f;
    EventInstance FireSoundInstance;
    private void OnDestroy()
    {
        FireSoundInstance.release();
    }
    private void Fire()
    {
        // Any earlier shot sound is cut immediately, so only one plays at a time.
        if (FireSoundInstance.isValid())
        {
            FireSoundInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            FireSoundInstance.release();
        }
        FireSoundInstance.release();
        FireSoundInstance = RuntimeManager.CreateInstance(FireSoundRoute);
        FireSoundInstance.setVolume(FireVolume);
        FireSoundInstance.start();

        GameObject bullet =
            Instantiate(projectilePrefab, firePoint.position, firePoint.rotation);

        Vector2 dir = firePoint.right;

        // Falls back to world right if firePoint.right is near zero length.
        if (dir.sqrMagnitude < 0.0001f)
        {
            dir = Vector2.right;
        }

        dir.Normalize();

        MaskedBullet maskedBullet = bullet.GetComponent<MaskedBullet>();

        if (maskedBullet != null)
        {
            // A MaskedBullet gets the reversed direction, the enemy's colour and the enemy as
            // owner, so it ignores the enemy's colliders. A plain Rigidbody2D bullet moves along
            // dir.
            maskedBullet.Initialize(transform, maskColors, -dir * bulletSpeed);
        }
        else
        {
            Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();

            if (bulletRb != null)
            {
                bulletRb.linearVelocity = dir * bulletSpeed;
            }
        }
    }
    /// <summary>
    /// Touching the enemy's solid collider kills the player. This can only happen while the
    /// colliders are enabled, which is while the enemy is active.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Player"))
        {
            other.collider.GetComponent<DeathAndRespawn>().Death();
        }
    }
}
