/*
 * Runs a closing cinematic on start. It marks the player as not alive, sets the animator flag,
 * waits sixteen seconds and then loads the scene named in the string.
 */
using System.Collections;
using FMODUnity;
using UnityEngine;

public class LastDance : MonoBehaviour
{
    [Header("References")]
    public Animator animator;
    public PlayerInputController playerInput;
    private	NextLevel		nextLevel;

    void Start()
    {
        StartCoroutine(CinematicRoutine());
    }

    IEnumerator CinematicRoutine()
    {
        playerInput.PlayerAlive = false;
        animator.SetBool("Ultimo nivel", true);
        yield return new WaitForSeconds(16f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("creditos");
    }
}
