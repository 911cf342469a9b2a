/*
 * Makes an object react to the active mask colour. When its colour flags overlap the active mask,
 * it is hidden; if intangibleWhenMatched is set, it also loses its colliders and any camera
 * detection and sound. It listens to MaskManager while enabled and raises OnSolidChanged only when
 * solidity actually flips.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using System;

public class Maskable : MonoBehaviour
{
    [SerializeField]
    private MaskColors maskColors;

    [SerializeField]
    private bool intangibleWhenMatched = true;
    
    public bool IsSolid { get; private set; } = true;
    public event Action<bool> OnSolidChanged;

    private MaskManager maskManager;
    private Renderer objectRenderer;
    private Collider2D[] objectColliders;

    private void Awake()
    {
        objectRenderer = GetComponent<Renderer>();
        objectColliders = GetComponents<Collider2D>();
    }

    private void OnEnable()
    {
        maskManager = MaskManager.Instance;

        if (maskManager != null)
        {
            maskManager.OnMaskChanged += UpdateMaskState;
            // Applying the current mask at once keeps the object in step even if the mask changed
            // while it was disabled. If no manager instance exists here, the object stays solid
            // and never reacts.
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

    private void UpdateMaskState(MaskColors activeMask)
    {
        // Flags are tested by overlap. For example, colour Red|Blue with active Blue matches, and
        // None never matches.
        bool sameMask =
            activeMask != MaskColors.None &&
            (maskColors & activeMask) != 0;

        bool solid = !sameMask || !intangibleWhenMatched;

        if (IsSolid != solid)
        {
            IsSolid = solid;
            OnSolidChanged?.Invoke(solid);
        }

        if (objectRenderer != null)
        {
            // The renderer and light hide on a match even when intangibleWhenMatched is false; the
            // object then stays solid but invisible.
            objectRenderer.enabled = !sameMask;
        }

        Light2D objectLight;

        if (objectLight = GetComponent<Light2D>())
        {
            objectLight.enabled = !sameMask;
        }

        if (intangibleWhenMatched)
        {
            CameraController cameraController;

            if (cameraController = GetComponent<CameraController>())
            {
                // This expects a CameraMovement on any object that has a CameraController.
                GetComponent<CameraMovement>().StopStartSound(sameMask);
                cameraController.enabled = !sameMask;
            }
            MoveRay moveRay;
            if (moveRay = GetComponent<MoveRay>())
            {
                moveRay.StopStartSound(sameMask);
            }

            foreach (Collider2D col in objectColliders)
            {
                if (col != null)
                {
                    col.enabled = !sameMask;
                }
            }
        }
    }
}
