/*
 * Base component for menus. It holds the game state a menu stands for and a popup flag, and its
 * default back action plays a click and asks MenuManager to pop.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
	public GameManager.GameState state;
    public bool isPopup;
    public BaseButtonsMenu baseButtonsMenu;

    public virtual void BackBtnPressed()
    {
        SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1.0f);
        Singleton<MenuManager>.Instance.PopMenu();
    }
    public virtual void NextButtonPressed()
    {
        
    }
    

    public void MenuWillAppear(){}
    public void MenuDidAppear(){}
    public void MenuWillDisappear(){}
    public void MenuDidDisappear(){}

}
