/*
 * Toggles pause with Escape by showing the menu and setting Time.timeScale to 0. Resume and
 * leaving for scene 0 both restore it to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    [HideInInspector]public bool _isPaused;
    public GameObject _pauseMenuUI;

    void Start()
    {
        _pauseMenuUI.SetActive(false); 
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_isPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        _pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        _isPaused = false;
    }

    public void Pause()
    {
        _pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        _isPaused = true;
    }

    public void MainMenu()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before the menu loads.
        Time.timeScale = 1f;
        _isPaused = false;
        SceneManager.LoadScene(0);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
