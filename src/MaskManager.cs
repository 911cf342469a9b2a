/*
 * Keeps one scene-wide manager for the active color mask and shows each change in three ways: a
 * color vector written to a shared material's "_ColorFilter" property, UI icons where the chosen
 * one is enlarged, and a brief overlay with a sound. OnMaskChanged tells listeners about every
 * change. SetMask is rate-limited by a cooldown that Update counts down, while AddMask and
 * RemoveMask combine masks bitwise and skip the cooldown, the icons and the sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MaskManager : MonoBehaviour
{
    private static MaskManager instance;
    [SerializeField] private Material ColorFilterMaterial;
    [SerializeField] private float FilterMaskTime = 1f;
    [SerializeField] private Vector3 RedFilter;
    [SerializeField] private Vector3 GreenFilter;
    [SerializeField] private Vector3 BlueFilter;

    [SerializeField] private GameObject MaskFilter;

    [SerializeField] private float ChangeMaskCoolDown = 1f;
    private float CoolDown = 0;
    [SerializeField] private string MaskSound;
    [SerializeField] private float MaskSoundVolume = 2f;
    [SerializeField] private GameObject colorImagesParent;
    public float TamImage;
    private Image whiteImage, redImage, blueImage, greenImage;
    FMOD.Studio.EventInstance MaskSoundInstance;

    /// <summary>
    /// Returns the cached instance if there is one, otherwise the first MaskManager in the scene,
    /// otherwise a new GameObject with a fresh component whose serialized fields are unset.
    /// </summary>
    public static MaskManager Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            instance = FindFirstObjectByType<MaskManager>();

            if (instance != null)
            {
                return instance;
            }

            GameObject managerObject = new GameObject("MaskManager");
            instance = managerObject.AddComponent<MaskManager>();
            return instance;
        }
    }

    public MaskColors ActiveMask { get; private set; }

    public event Action<MaskColors> OnMaskChanged;

    public void Awake()
    {
        // A second manager destroys its own GameObject, so Instance keeps pointing to the first
        // one.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        if (ColorFilterMaterial != null) ColorFilterMaterial.SetVector("_ColorFilter", Vector3.one);

        if (colorImagesParent != null)
        {
            // The children under colorImagesParent must be named exactly White, Red, Blue and
            // Green.
            whiteImage = colorImagesParent.transform.Find("White").GetComponent<Image>();
            redImage = colorImagesParent.transform.Find("Red").GetComponent<Image>();
            blueImage = colorImagesParent.transform.Find("Blue").GetComponent<Image>();
            greenImage = colorImagesParent.transform.Find("Green").GetComponent<Image>();
        }

        // CoolDown is 0 at this point, so this call is applied and also starts a cooldown, which
        // means any SetMask during the first ChangeMaskCoolDown seconds is ignored.
        SetMask(MaskColors.None);

    }
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void AddMask(MaskColors mask)
    {
        ActiveMask |= mask;
        OnMaskChanged?.Invoke(ActiveMask);
    }

    public void RemoveMask(MaskColors mask)
    {
        // Clears only the given bits and resets the filter to neutral, leaving the icons
        // unchanged.
        ActiveMask &= ~mask;
        OnMaskChanged?.Invoke(ActiveMask);
        ColorFilterMaterial.SetVector("_ColorFilter", Vector3.one);
    }

    public void SetMask(MaskColors mask)
    {
        // Calls made while the cooldown is running are dropped without notice, not queued.
        if (CoolDown <= 0)
        {
            ActiveMask = mask;
            OnMaskChanged?.Invoke(ActiveMask);

            switch (mask)
            {
                case MaskColors.Red:
                    ColorFilterMaterial.SetVector("_ColorFilter", RedFilter);
                    ChangeColor(MaskColors.Red);
                    break;

                case MaskColors.Green:
                    ColorFilterMaterial.SetVector("_ColorFilter", GreenFilter);
                    ChangeColor(MaskColors.Green);
                    break;

                case MaskColors.Blue:
                    ColorFilterMaterial.SetVector("_ColorFilter", BlueFilter);
                    ChangeColor(MaskColors.Blue);
                    break;

                // Any value other than exactly Red, Green or Blue, including None, gets the
                // neutral filter and the enlarged white icon.
                default:
                    ColorFilterMaterial.SetVector("_ColorFilter", Vector3.one);
                    ChangeColor(MaskColors.None);
                    break;
            }


            StartCoroutine(ApplyMaskFilter());
            // Adding instead of assigning carries any overshoot: with ChangeMaskCoolDown 1 and
            // CoolDown left at -0.02 after the last frame, the new cooldown lasts 0.98 seconds.
            CoolDown += ChangeMaskCoolDown;

            // The previous sound is stopped immediately, so rapid changes do not leave two mask
            // sounds playing together.
            if (MaskSoundInstance.isValid())
            {
                MaskSoundInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                MaskSoundInstance.release();
            }

            MaskSoundInstance.release();
            MaskSoundInstance = RuntimeManager.CreateInstance(MaskSound);
            MaskSoundInstance.setVolume(MaskSoundVolume);
            MaskSoundInstance.start();
        }

    }

    private void Update()
    {
        if (CoolDown > 0) CoolDown -= Time.deltaTime;
    }

    IEnumerator ApplyMaskFilter()
    {
        // Shows the overlay for FilterMaskTime seconds; each call runs its own coroutine, so an
        // earlier one still hides the overlay on its own schedule.
        MaskFilter.SetActive(true);
        yield return new WaitForSeconds(FilterMaskTime);
        MaskFilter.SetActive(false);
    }

    private void ChangeColor(MaskColors color)
    {
        if (colorImagesParent != null)
        {
            // All four icons return to normal scale first so that only the selected one stays
            // enlarged; with TamImage 1.5, that icon ends at scale (1.5, 1.5, 1.5).
            whiteImage.transform.localScale = Vector3.one;
            redImage.transform.localScale = Vector3.one;
            blueImage.transform.localScale = Vector3.one;
            greenImage.transform.localScale = Vector3.one;

            switch (color)
            {
                case MaskColors.None:
                    whiteImage.transform.localScale = Vector3.one * TamImage;
                    break;

                case MaskColors.Red:
                    redImage.transform.localScale = Vector3.one * TamImage;
                    break;

                case MaskColors.Blue:
                    blueImage.transform.localScale = Vector3.one * TamImage;
                    break;

                case MaskColors.Green:
                    greenImage.transform.localScale = Vector3.one * TamImage;
                    break;
            }
        }
    }
}
