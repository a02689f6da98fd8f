/*
 * Menu buttons that start Scene_1, either continuing from the saved ES2 data or, after wiping it,
 * from scratch.
 */
using UnityEngine;
using UnityEngine.UI;

public class Load : MonoBehaviour
{
    public GameObject managerScript;
    public void LoadGame()
    {
        Time.timeScale = 1;
        LO_LoadingScreen.LoadScene("Scene_1");
    }
    
    public void LoadNewGame()
    {
        Time.timeScale = 1;
        ES2.DeleteDefaultFolder();
        LO_LoadingScreen.LoadScene("Scene_1");
    }
}
