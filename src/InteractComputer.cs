/*
 * The player-side half of using a computer. Interact locks input and plays the use animation, then
 * two seconds later loads the next level and stops the typing sound. Sound calls go to the first
 * Computer found in the scene and are skipped when there is none.
 */
using System.Collections;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class InteractComputer : MonoBehaviour
{
    private Animator animator;
    private	Computer		computer;
    private PlayerInputController	playerInputController;
    private NextLevel		nextLevel;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // Only one computer is looked up, so with several in a scene the sound goes to whichever
        // one Unity returns first.
        computer = FindFirstObjectByType<Computer>();
        playerInputController = GetComponent<PlayerInputController>();
        nextLevel = GetComponent<NextLevel>();
    }

    public void Interact()
    {
        StartCoroutine(UseComputerRoutine());
    }

    private IEnumerator UseComputerRoutine()
    {
        playerInputController.enabled = false;

        animator.SetTrigger("UseComputer");

        yield return new WaitForSeconds(2f);

        nextLevel.LoadNextLevel();
        StopSound();
    }

    public void PlaySound()
    {
        if (computer != null)
        {
            computer.PlaySound();
        }
    }
    public void StopSound()
    {
        if (computer != null)
        {
            computer.StopSound();
        }
    }
        

    /// <summary>
    /// Nothing in the routine turns input back on; this method is the only place in this class that
    /// does.
    /// </summary>
    public void EnableInput()
    {
        playerInputController.enabled = true;
    }
}
