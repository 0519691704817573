using UnityEngine.SceneManagement;

/// <summary>
/// Remembers which scene to load next and loads scenes by name.
/// </summary>
public static class SceneController
{
    public static string sceneToLoad;

    public enum LoadingScene
    {
        MenuToGame,
        GameToMenu
    }

    public static void LoadScene(string scene, LoadingScene loadingScene)
    {
        sceneToLoad = scene;
        SceneManager.LoadScene(scene);
    }
}
