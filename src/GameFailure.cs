using System;
using UnityEngine;

public class GameFailure : GamePlayMenus
{
	void OnEnable()
	{
		// selectedLevel must have the form "Level<n>". Splitting "Level7" gives ["", "7"], so the level
		// number is 7. Any other form makes Parse throw.
		string[] levelNameParts = Singleton<GameManager>.Instance.selectedLevel.Split(new String[]{"Level"},StringSplitOptions.None);
		int levelNumber = Int32.Parse(levelNameParts[1]);
		UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION,"Level Stats","Stage "+levelNumber +" Failed",0);//Category , Action, label, value.
	}

	void Start()
    {
        Invoke("AdsDelayCallback", 0.6f);
    }
    
    private void AdsDelayCallback()
    {
        AdsManager.ShowGameStateAd(eGameStates.GAMEOVER);
    }
}
