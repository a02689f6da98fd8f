// Stands in for the loading-screen plug-in: it opens the scene at once, with no loading screen.
using UnityEngine.SceneManagement;

public static class LO_LoadingScreen
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
