/*
 * A projectile that the player can meet only while the active mask matches its colour. It is shown
 * and collidable on a match and hidden and non-colliding otherwise, the reverse of Maskable. The
 * shooter must call Initialize, which stores the shooter's root to skip self-hits, picks the
 * sprite, sets the velocity, applies the current mask state and schedules destruction after
 * lifetime seconds.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Rigidbody2D))]
public class MaskedBullet : MonoBehaviour
{
    [SerializeField]
    private float lifetime = 5f;

    [SerializeField]
    private Sprite redProjectileSprite;
    [SerializeField]
    private Sprite greenProjectileSprite;
    [SerializeField]
    private Sprite blueProjectileSprite;

    private MaskColors maskColors;
    private UnityEngine.Transform ownerRoot;
    private bool initialized;

    private MaskManager maskManager;
    private Renderer objectRenderer;
    private Collider2D[] objectColliders;
    private Rigidbody2D rb;

    private void Awake()
    {
        objectRenderer = GetComponent<Renderer>();
        objectColliders = GetComponents<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        // Kinematic with zero gravity and fixed rotation, so it moves only by the velocity set in
        // Initialize. Continuous detection stops fast bullets from skipping thin colliders.
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.gravityScale = 0;
        rb.freezeRotation = true;
        rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
    }
    private void OnEnable()
    {
        maskManager = MaskManager.Instance;
        if (maskManager != null)
        {
            maskManager.OnMaskChanged += UpdateMaskState;
            // During Instantiate this runs before Initialize, and the initialized guard makes it a
            // no-op. Initialize applies the state again once the colour is known.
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

    public void Initialize(UnityEngine.Transform owner, MaskColors mask, Vector2 velocity)
    {
        // Storing the root lets a single check ignore every collider in the shooter's hierarchy.
        ownerRoot = owner.root;
        maskColors = mask;

        // Only exact single colours have cases. A combined flag value or a missing sprite leaves
        // the prefab's sprite in place.
        switch (maskColors)
        {
            case MaskColors.Red:
                if (redProjectileSprite != null)
                {
                    SpriteRenderer sr = objectRenderer as SpriteRenderer;
                    if (sr != null)
                    {
                        sr.sprite = redProjectileSprite;
                    }
                }
                break;
            case MaskColors.Green:
                if (greenProjectileSprite != null)
                {
                    SpriteRenderer sr = objectRenderer as SpriteRenderer;
                    if (sr != null)
                    {
                        sr.sprite = greenProjectileSprite;
                    }
                }
                break;
            case MaskColors.Blue:
                if (blueProjectileSprite != null)
                {
                    SpriteRenderer sr = objectRenderer as SpriteRenderer;
                    if (sr != null)
                    {
                        sr.sprite = blueProjectileSprite;
                    }
                }
                break;

        }

        initialized = true;

        rb.linearVelocity = velocity;

        // Without a MaskManager instance the mask state is never applied, so the bullet keeps the
        // prefab's renderer and collider settings.
        if (maskManager != null)
        {
            UpdateMaskState(maskManager.ActiveMask);
        }

        Destroy(gameObject, lifetime);
    }


    private void UpdateMaskState(MaskColors activeMask)
    {
        if (!initialized)
        {
            return;
        }

        bool sameMask =
            activeMask != MaskColors.None &&
            (maskColors & activeMask) != 0;

        if (objectRenderer != null)
        {
            objectRenderer.enabled = sameMask;
        }

        foreach (Collider2D col in objectColliders)
        {
            if (col != null)
            {
                col.enabled = sameMask;
            }
        }
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // Hits on anything under the shooter's root are ignored, so the bullet can leave its
        // owner.
        if (ownerRoot != null && other.transform.root == ownerRoot)
        {
            return;
        }

        if (other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<DeathAndRespawn>().Death();
            Destroy(gameObject);
            return;
        }

        // Other triggers are passed through, and any solid collider ends the bullet.
        if (!other.isTrigger)
        {
            Destroy(gameObject);
        }
    }
}
