/*
 * Shows the splash screen. Awake loads the language texts and the coin count before anything else.
 * Start then fades the logo from full to zero alpha over one second, after a one-second delay, and
 * loads the "menu" scene through sceneLoader when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashLoader : MonoBehaviour
{

    public SceneLoader sceneLoader;
    public Image dallefenLogoImg;
    RectTransform dallefenLogoRT;

    private void Awake()
    {
        TextManager.InitLanguage();
        CoinManager.LoadCoins();
        Debug.Log("这是第1步!!!!");
    }

    void Start()
    {
        dallefenLogoRT = dallefenLogoImg.GetComponent<RectTransform>();
        StartDallefenLogoAnimation();
    }

	private void StartDallefenLogoAnimation()
	{
        Debug.Log("这是第2步!!!!");
		var inlLogoColor = dallefenLogoImg.color;

        LeanTween.value(1f, 0f, 1f).setOnUpdate((float a) =>
		{
			inlLogoColor.a = a;
			dallefenLogoImg.color = inlLogoColor;
		}).setOnComplete(() => 
		{
			LoadMainMenu();
		}).setDelay(1f);
	}

    private void LoadMainMenu()
	{
        Debug.Log("这是第3步!!!!");
        SceneController.sceneToLoad = "menu";
        sceneLoader.LoadScene();
    }
   
}
