/*
 * Loads the scene named in nextLevelName when LoadNextLevel is called; the other hooks are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevel : MonoBehaviour
{
    public string nextLevelName = "Level2";

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void LoadNextLevel()
    {
        SceneManager.LoadScene(nextLevelName);
    }
}
