/*
 * Base class for in-game menus with shared main-menu and replay buttons. Each button pops the
 * current menu, switches scene and state through the navigation manager, unpauses the game and
 * plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayMenus : BaseMenu {
	public void MainMenuBtnPressed() {
		// Only leaving from pause, success or failure sets showAd. MainMenu's OnEnable clears the
		// flag again once the state is MainMenu.
		if(Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePause || Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameSuccess || Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameFailure) {
			Singleton<GameManager>.Instance.showAd = true;
		}
		Singleton<MenuManager>.Instance.PopMenu ();
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState ("Menus", GameManager.GameState.MainMenu);
		Singleton<GameManager>.Instance.UnPauseGame ();
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click,false,1);

	}

	public void ReplayBtnPressed() {
		Singleton<MenuManager>.Instance.PopMenu ();
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState ("Gameplay", GameManager.GameState.GamePlay);
		Singleton<GameManager>.Instance.UnPauseGame ();
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click,false,1);
	}

}
