using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the scene's menus by game state and keeps the stack of shown menus.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    public List<BaseMenu> menus = new List<BaseMenu>();
    private Stack<BaseMenu> menuStack = new Stack<BaseMenu>();

    void Start()
    {
        GameManager gameManager = Singleton<GameManager>.Instance;
        if (gameManager.currentState == GameManager.GameState.NoMenu)
            PushMenu(gameManager.initialState);
        else
            PushMenu(gameManager.currentState);
    }

    /// <summary>
    /// The state changes first, since the menus' OnEnable reads it; a popup shows over the current menu.
    /// </summary>
    public void PushMenu(GameManager.GameState state)
    {
        BaseMenu menu = menus.Find(m => m.state == state);
        Singleton<GameManager>.Instance.ChangeGameStateTo(state);
        if (menuStack.Count > 0 && !menu.isPopup)
            HideMenu(menuStack.Peek());
        menuStack.Push(menu);
        ShowMenu(menu);
    }

    public void PopMenu()
    {
        HideMenu(menuStack.Pop());
        BaseMenu menu = menuStack.Peek();
        Singleton<GameManager>.Instance.ChangeGameStateTo(menu.state);
        ShowMenu(menu);
    }

    void ShowMenu(BaseMenu menu)
    {
        menu.MenuWillAppear();
        menu.gameObject.SetActive(true);
        menu.MenuDidAppear();
    }

    void HideMenu(BaseMenu menu)
    {
        menu.MenuWillDisappear();
        menu.gameObject.SetActive(false);
        menu.MenuDidDisappear();
    }
}
