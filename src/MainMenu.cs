/*
 * Home screen. On enable it clears a pending showAd flag and logs a screen view. It also requests
 * the main-menu ad after 0.6 seconds, except on the first play. Escape quits the app, Play opens
 * character selection, and More Fun opens Chartboost's more-apps page and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class MainMenu : BaseMenu {

    void OnEnable()
    {
        if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.MainMenu)
        {
            if(Singleton<GameManager>.Instance.showAd == true)
                Singleton<GameManager>.Instance.showAd = false;
        }
        // The first enable only clears isFirstPlay, so the main-menu ad is requested from the
        // second visit onward.
        if (!Singleton<GameManager>.Instance.isFirstPlay)
        {
            // AdsDelayCallback is looked up by name, so its name must stay in step with this
            // string.
            Invoke("AdsDelayCallback", 0.6f);

        }
        else
        {
            Singleton<GameManager>.Instance.isFirstPlay=false;
        }
        UniversalAnalytics.LogScreenView("Home Screen");
    }

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit ();
		}
	}
	void Start () {
    }

    void AdsDelayCallback()
    {
        AdsManager.ShowGameStateAd(eGameStates.MAINMENU);
    }

    public void PlayBtnPressed() {
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click,false,1);

        Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.CharacterSelection);
	}

	public void MoreFunBtnPressed() {
        
        SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click,false,1);
		Chartboost.showMoreApps (CBLocation.Default);
		UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_CROSSPROMO, "Click", "More Fun Clicked");

	}
}
