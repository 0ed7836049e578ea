/*
 * Success screen that requests the game-over ad shortly after Start and lets the player advance.
 * NextBtnPressed works out the next level from the selected level's name and unlocks it if needed,
 * then goes to it through the Loading state. If no such level prefab exists, it falls back to the
 * main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class GameSuccess : GamePlayMenus
{
	void OnEnable(){
		
	}
	
	public void NextBtnPressed() {
		// Splitting on the letter 'l' turns "Level4" into "Leve" and "4". Index 1 then holds the
		// number, which gives 5 as the next level.
		string[] levelNameParts = Singleton<GameManager>.Instance.selectedLevel.Split ('l');
		var nextLevelNumber = System.Int32.Parse (levelNameParts [1])+1;
		Debug.Log (nextLevelNumber);
		// On the last level Resources.Load returns null: with no next level, go to the main menu.
		GameObject nextLevelPrefab = Resources.Load("Levels/Level"+nextLevelNumber) as GameObject;
		if (nextLevelPrefab == null) {
			MainMenuBtnPressed ();
			return;
		}
		Level nextLevel= nextLevelPrefab.GetComponent<Level>();
		// This stores a locked next level as unlocked, because LevelSelection treats any existing
		// "LevelN" key as open.
		if(nextLevel.isLocked && !PlayerPrefs.HasKey("Level"+nextLevelNumber))
			PlayerPrefs.SetInt("Level"+nextLevelNumber,1);
		Singleton<GameManager>.Instance.selectedLevel = "Level"+nextLevelNumber;
		Singleton<MenuManager>.Instance.PopMenu ();
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState ("Menus", GameManager.GameState.Loading);
	}
    void Start()
    {
        // Invoke calls AdsDelayCallback by name 0.6 seconds after Start, so renaming that method
        // would silently stop the ad request.
        Invoke("AdsDelayCallback", 0.6f);
    }

    void AdsDelayCallback()
    {
        AdsManager.ShowGameStateAd(eGameStates.GAMEOVER);
    }


}
