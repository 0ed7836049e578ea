/*
 * Holds a name-keyed dictionary of stacks, created empty. It switches scenes by starting a scene
 * load and then setting GameManager's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NavigationManager {

    public Dictionary<string, Stack> navigationStacks;
    
    public NavigationManager()
    {
        navigationStacks = new Dictionary<string, Stack>();
    }
    public void SwitchSceneAndState(string sceneName, GameManager.GameState g)
    {
        Application.LoadLevel(sceneName);
        Singleton<GameManager>.Instance.ChangeGameStateTo(g);
    }
}
