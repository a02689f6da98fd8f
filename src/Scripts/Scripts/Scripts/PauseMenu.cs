/*
 * Toggles pause through Escape or buttons. Pause hides the player controls and the mission and
 * staff canvases, shows the pause menu and sets Time.timeScale to 0; Resume reverses each step.
 * GameIsPaused is static, so it is shared by all instances and is reset whenever a scene is left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public static bool GameIsPaused = false;
    public GameObject pauseMenuUI;
    public GameObject playerController;
    public GameObject staffButton;
    public GameObject pauseButton;
    [SerializeField] private GameObject missionQuest;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameIsPaused)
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
        playerController.GetComponent<Image>().enabled = true;
        missionQuest.GetComponent<Canvas>().enabled = true;
        staffButton.GetComponent<Canvas>().enabled = true;
        pauseButton.SetActive(true);
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    public void Pause()
    {
        staffButton.GetComponent<Canvas>().enabled = false;
        missionQuest.GetComponent<Canvas>().enabled = false;
        pauseMenuUI.SetActive(true);
        playerController.GetComponent<Image>().enabled = false;
        pauseButton.SetActive(false);
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    public void LoadMenu()
    {

        // Time.timeScale carries across scene loads, so it is set back to 1 first, or the next
        // scene would start frozen.
        Time.timeScale = 1f;
        GameIsPaused = false;
        LO_LoadingScreen.LoadScene("Menu_Scene");

    }
    public void Restart()
    {
        Time.timeScale = 1f;
        GameIsPaused = false;
        LO_LoadingScreen.LoadScene("Scene_1");

    }
    public void QuitGame()
    {
        Application.Quit();
    }

}
