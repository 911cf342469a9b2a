/*
 * Swings the object back and forth around z between two angles and plays a looping FMOD sound
 * attached to it. Maskable stops and restarts that sound through StopStartSound, and OnDestroy
 * stops it with a fade and releases it.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField]
    private float MaxRotationRight = 218f;

    [SerializeField]
    private float MaxRotationLeft = 142f;

    [SerializeField]
    private float RotationSpeed = 5f;

    [SerializeField]
    private string CameraSoundRoute;

    [SerializeField]
    private float CameraSoundVolume = 0.2f;

    private EventInstance CameraSoundInstance;


    private void Start()
    {
        CameraSoundInstance.release();
        CameraSoundInstance = RuntimeManager.CreateInstance(CameraSoundRoute);
        CameraSoundInstance.setVolume(CameraSoundVolume);
        RuntimeManager.AttachInstanceToGameObject(CameraSoundInstance, gameObject, GetComponent<Rigidbody2D>());
        CameraSoundInstance.start();
     
    }
    private void OnDestroy()
    {
        CameraSoundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        CameraSoundInstance.release();
    }
    /// <summary>
    /// True stops the sound with a fade and false starts it again. Maskable passes whether the
    /// camera is masked out.
    /// </summary>
    public void StopStartSound(bool stop)
    {
        if (stop)
        {
            CameraSoundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        else
        {
            CameraSoundInstance.start();
        }
    }
    private void Update()
    {
        // PingPong makes t climb from 0 to 1 and back. One sweep takes 1/RotationSpeed seconds,
        // which is 0.2 s at the default of 5.
        float t = Mathf.PingPong(Time.time * RotationSpeed, 1f);
        // LerpAngle takes the shorter arc, so 142° to 218° swings 76° through 180° rather than the
        // long way round.
        float Angle = Mathf.LerpAngle(MaxRotationLeft, MaxRotationRight, t);

        transform.rotation = Quaternion.Euler(0f, 0f, Angle);
    }
}
