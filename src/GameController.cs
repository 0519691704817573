/// <summary>
/// Starts a race; isLevelUp tells the menu that a section was just finished.
/// </summary>
public static class GameController
{
    public static bool isLevelUp;

    public static void PlayGame()
    {
        SceneController.LoadScene("level", SceneController.LoadingScene.MenuToGame);
    }
}
