/*
 * Pause menu. Resuming plays a click, pops this menu and restores the time scale.
 */
using UnityEngine;

public class GamePause : GamePlayMenus
{
	void OnEnable()
	{
	}

    public void ResumeBtnPressed()
    {
        SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1.0f);
        Singleton<MenuManager>.Instance.PopMenu();
        Singleton<GameManager>.Instance.UnPauseGame();
    }
}
