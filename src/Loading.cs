/*
 * Transition screen for the Loading state. When enabled in that state, it logs a played event for
 * the selected level. Half a second after Start it switches to the Gameplay scene. It also logs a
 * first-time event once per level, tracked by a "<level> Analytics" PlayerPrefs key.
 */
using UnityEngine;
using System;
public class Loading : BaseMenu {
    void OnEnable() {
        if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.Loading)
        {
            // Splitting "Level7" on "Level" yields an empty part and "7", so index 1 is the level
            // number.
            string[] levelNameParts = Singleton<GameManager>.Instance.selectedLevel.Split(new string[] { "Level" }, StringSplitOptions.None);
            int levelNumber= int.Parse(levelNameParts[1]);
            UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION, "Level Stats", "Stage " + levelNumber + " Played");

        }
    }
    void Start () {
         Invoke("LoadNextScene", 0.5f);
    }
    public void LoadNextScene() {
        string[] levelNameParts = Singleton<GameManager>.Instance.selectedLevel.Split(new string[] { "Level" }, StringSplitOptions.None);
        int levelNumber = int.Parse(levelNameParts[1]);
        Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState("Gameplay", GameManager.GameState.GamePlay);

        // The key is checked before it is set below, so the first-time event fires only on the
        // first load of each level.
        if(!PlayerPrefs.HasKey(Singleton<GameManager>.Instance.selectedLevel + " Analytics"))
        {
            UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION, "Level Stats", "Stage " + levelNumber + " First Time User");
        }
        PlayerPrefs.SetInt(Singleton<GameManager>.Instance.selectedLevel + " Analytics" , 1);
    }
}
