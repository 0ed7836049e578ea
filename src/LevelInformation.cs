/*
 * Pre-level info panel. On Awake it resets the level timer to the level's time plus one, then
 * shows the formatted time, the level number and the required orb count. Closing it pops the menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;


public class LevelInformation : GamePlayMenus
{
	public UILabel levelCount;
	public UILabel Count;
	void Awake () {
		Singleton<LevelController>.Instance.time = Singleton<LevelController>.Instance.level.time + 1;
		Singleton<LevelController>.Instance.timeLbl.text = Singleton<LevelController>.Instance.getTime();
		// Keeps only the digits of the selected level name, so "Level12" gives 12.
		int levelNumber = Convert.ToInt32 (Regex.Replace (Singleton<GameManager>.Instance.selectedLevel, "[^0-9]", string.Empty));
		levelCount.text = levelNumber.ToString ();
		Count.text = Singleton<LevelController>.Instance.level.magicRequired.ToString ();
		
	}
	public void closeLevelInformationPanel() {
		Singleton<MenuManager>.Instance.PopMenu (); 
	}

}
