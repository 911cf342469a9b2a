/*
 * A computer station that reacts only to the first Player touch. It starts the player's
 * interaction and snaps the player to the child named TypingPosition. It also owns the typing
 * sound that InteractComputer forwards to.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class Computer : MonoBehaviour
{
    [SerializeField]
    private string typingSound;
    EventInstance instance;

    private UnityEngine.Transform typingPosition;
    private bool used = false;

    private void Awake()
    {
        typingPosition = transform.Find("TypingPosition");
    }

    public void PlaySound()
    {
        // Stopping and releasing the previous instance first keeps only one typing sound alive.
        StopSound();
        instance = RuntimeManager.CreateInstance(typingSound);
        instance.start();
    }
    public void StopSound()
    {
        instance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        instance.release();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (used) return;

        if (other.CompareTag("Player"))
        {
            other.GetComponent<InteractComputer>().Interact();
            other.transform.position = typingPosition.position;
            used = true;
        }
    }
}
