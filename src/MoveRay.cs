/*
 * Moves a hazard back and forth from its start, vertically when Downward and horizontally
 * otherwise, at Speed units per second. It picks a random RayTexture sprite every frame. On
 * trigger contact it kills a Player-tagged collider that has DeathAndRespawn. An FMOD sound
 * attached to the object starts in Start, is released on destroy, and can be paused or resumed
 * through StopStartSound.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class MoveRay : MonoBehaviour
{
    public float Speed = 1;

    public Sprite[] RayTexture = new Sprite[5];

    public float MovementRange = 5;

    public bool Downward;

    /// <summary>
    /// Centre of the oscillation; MovementRange is measured from here.
    /// </summary>
    Vector3 InitialPosition;

    /// <summary>
    /// True moves toward +x or +y. It starts false, so the first movement goes toward -x or -y.
    /// </summary>
    bool MovementPositive;

    Vector3 ActualPosition;

    [SerializeField] string RaySoundRoute;
    [SerializeField] float RaySoundVolume;

    EventInstance RaySoundInstance;

    void Start()
    {
        InitialPosition = transform.position;
        ActualPosition = transform.position;

        RaySoundInstance.release();
        RaySoundInstance = RuntimeManager.CreateInstance(RaySoundRoute);
        RaySoundInstance.setVolume(RaySoundVolume);
        RuntimeManager.AttachInstanceToGameObject(RaySoundInstance, gameObject, GetComponent<Rigidbody2D>());
        RaySoundInstance.start();
    }

    private void OnDestroy()
    {
        RaySoundInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        RaySoundInstance.release();
    }

    void Update()
    {

        if (Downward)
        {
            if (MovementPositive)
            {

                transform.position = ActualPosition + new Vector3(0, Speed * Time.deltaTime, 0);

            }
            else
            {

                transform.position = ActualPosition - new Vector3(0, Speed * Time.deltaTime, 0);

            }
        }
        else
        {
            if (MovementPositive)
            {

                transform.position = ActualPosition + new Vector3(Speed * Time.deltaTime, 0, 0);

            }
            else
            {

                transform.position = ActualPosition - new Vector3(Speed * Time.deltaTime, 0, 0);

            }
        }


        ActualPosition = transform.position;

        // The int overload of Random.Range excludes the upper bound, so every index from 0 to
        // Length-1 can be picked.
        int RandomRayTexture = Random.Range(0, RayTexture.Length);

        GetComponent<SpriteRenderer>().sprite = RayTexture[RandomRayTexture];

        // Direction turns back toward the start once the offset reaches MovementRange; one frame's
        // overshoot is not clamped back.
        HasMovedOutOfRange();

    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.CompareTag("Player"))
        {
            if(other.GetComponent<DeathAndRespawn>() != null)
            {
                other.GetComponent<DeathAndRespawn>().Death();
            }
        }
        }

    void HasMovedOutOfRange()
    {

        if (Downward)
        {

            if (Mathf.Abs(transform.position.y - InitialPosition.y) >= MovementRange)
            {

                // Heads back toward the start. Example: start y 0 and range 5; reaching y -5.1
                // sets MovementPositive true.
                MovementPositive = transform.position.y < InitialPosition.y;

            }

        }
        else
        {


            if (Mathf.Abs(transform.position.x - InitialPosition.x) >= MovementRange)
            {

                MovementPositive = transform.position.x < InitialPosition.x;

            }

        }
    }

    /// <summary>
    /// Passing true stops the sound immediately; false restarts the same instance.
    /// </summary>
    public void StopStartSound(bool stop)
    {
        if (stop)
        {
            RaySoundInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
        else
        {
            RaySoundInstance.start();
        }
    }
}
