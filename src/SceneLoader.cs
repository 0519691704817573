using UnityEngine;

/// <summary>
/// Loads the scene that SceneController.sceneToLoad names.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public void LoadScene()
    {
        SceneController.LoadScene(SceneController.sceneToLoad, SceneController.LoadingScene.MenuToGame);
    }
}
