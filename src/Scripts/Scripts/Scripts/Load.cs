using UnityEngine;
using UnityEngine.UI;

public class Load : MonoBehaviour
{
    public GameObject managerScript;
    public void LoadGame()
    {
        Time.timeScale = 1;
        ManagerScript manager = managerScript.GetComponent<ManagerScript>();
        LO_LoadingScreen.LoadScene("Scene_1");
    }
    
    public void LoadNewGame()
    {
        Time.timeScale = 1;
        ES2.DeleteDefaultFolder();
        ManagerScript manager = managerScript.GetComponent<ManagerScript>();
        LO_LoadingScreen.LoadScene("Scene_1");
    }
}
