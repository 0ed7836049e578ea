using UnityEngine;

public class GamePause : GamePlayMenus
{
	void OnEnable()
	{
	}

    /// <summary>
    /// Pops the pause menu, then UnPauseGame restores timeScale to 1.
    /// </summary>
    public void ResumeBtnPressed()
    {
        SoundManager.Instance.PlaySFXClip(6, false, 1.0f);//Menu Button Sound
        Singleton<MenuManager>.Instance.PopMenu();
        Singleton<GameManager>.Instance.UnPauseGame();
    }
}
