using UnityEngine.SceneManagement;

public static class VScenesManager
{
    /// <summary>
    /// Scenes: "Home", "Game" (one player) and "VsGame" (two players).
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
