/*
 * Runs a two-button menu. Start highlights Play and starts menu music through FMOD. Input calls
 * toggle the highlight between Play and Quit, and PressButton fires the highlighted button's
 * onClick listeners. Update adds up elapsed time so that toggles are rate-limited. changeScene and
 * exitGame stop and release the music before they load Level1 or quit.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    [SerializeField] private string MenuMusicRoute;
    [SerializeField] private float MenuMusicVolume;

    [SerializeField] private GameObject ButtonPlay;
    [SerializeField] private GameObject ButtonQuit;

    private float timePass;
    [SerializeField] private float TimeSinceChange = 0.2f;

    private EventInstance MusicMenuInstance;

    /// <summary>
    /// Starts as the literal "ButtonPlay"; toggling stores the GameObject names.
    /// </summary>
    private string SelectedButton;

    [SerializeField] private Color PlaySelected;
    [SerializeField] private Color PlayUnSelected;

    [SerializeField] private Color QuitSelected;
    [SerializeField] private Color QuitUnSelected;

    private void Start()
    {


        SelectedButton = "ButtonPlay";

        ButtonPlay.GetComponent<Image>().color = PlaySelected;
        ButtonQuit.GetComponent<Image>().color = QuitUnSelected;

        MusicMenuInstance.release();
        MusicMenuInstance = RuntimeManager.CreateInstance(MenuMusicRoute);
        MusicMenuInstance.setVolume(MenuMusicVolume);

        MusicMenuInstance.start();

    }
    public void ChangeSelectedButton()
    {
        // Toggles only after at least TimeSinceChange seconds since the last toggle. With 0.2, a
        // stick held over many frames switches once per 0.2 s, not once per frame.
        if (timePass >= TimeSinceChange)
        {
            timePass = 0;

            if (SelectedButton == "ButtonPlay")
            {

                ButtonPlay.GetComponent<Image>().color = PlayUnSelected;
                SelectedButton = ButtonQuit.name;

                ButtonQuit.GetComponent<Image>().color = QuitSelected;

            }
            else
            {

                ButtonQuit.GetComponent<Image>().color = QuitUnSelected;
                SelectedButton = ButtonPlay.name;

                ButtonPlay.GetComponent<Image>().color = PlaySelected;

            }
        }



    }

    private void Update()
    {
        timePass += Time.deltaTime;
    }

    /// <summary>
    /// Invokes the button's listeners directly, so confirming the highlighted button acts like
    /// clicking it.
    /// </summary>
    public void PressButton()
    {
        if (SelectedButton == "ButtonPlay")
        {

            ButtonPlay.GetComponent<Button>().onClick.Invoke();

        }
        else
        {

            ButtonQuit.GetComponent<Button>().onClick.Invoke();

        }
    }

    /// <summary>
    /// Stops the music immediately and frees its instance before the next scene replaces this one.
    /// </summary>
    public void changeScene()
    {
        MusicMenuInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        MusicMenuInstance.release();
        SceneManager.LoadScene("Level1");
    }

    public void exitGame()
    {
        MusicMenuInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        MusicMenuInstance.release();
        Application.Quit();
    }
}
