/*
 * Builds the level selection grid. Start loads every prefab under Resources/Levels and sorts them
 * by the number in their names. Each one becomes a button under the ScrollViewGrid object, with a
 * lock marker shown unless the level is unlocked. Level 1 is unlocked on every start, and the
 * total level count is stored only once. Escape pushes character selection, and the play button
 * pushes the Loading menu.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : BaseMenu {
	/// <summary>
	/// Holds the created button objects in sorted level order.
	/// </summary>
	public ArrayList levels = new ArrayList();
	/// <summary>
	/// Incremented once for each level created in Start.
	/// </summary>
	private int levelNo = 1;
	
	void OnEnable(){
		UniversalAnalytics.LogScreenView("Level Selection");
	}

    void AdsDelayCallback()
    {
    }

	void Start () {
		// Level 1 is marked unlocked on every start, since CreateLevel treats any existing
		// "LevelN" key as unlocked.
		PlayerPrefs.SetInt("Level1",1);
		UnityEngine.Object[] levelObjects = Resources.LoadAll("Levels");
		IComparer levelSorter = new LevelSorter();
		// Sorting by the number in each name keeps Level10 after Level9, whereas a plain name sort
		// would place it right after Level1.
		Array.Sort(levelObjects, levelSorter);
		// TotalLevels is written only the first time, so level prefabs added later do not change
		// the stored count.
		if(!PlayerPrefs.HasKey ("TotalLevels")) {
			PlayerPrefs.SetInt("TotalLevels", levelObjects.Length);
		}
		foreach (UnityEngine.Object levelObject in levelObjects) {
			GameObject levelGo = CreateLevel(levelObject as GameObject);
			levels.Add (levelGo);
			levelNo++;
		}
		GameObject scrollView = GameObject.FindGameObjectWithTag ("ScrollViewGrid");
		UIGrid grid = scrollView.GetComponent<UIGrid> ();
		grid.Reposition ();
		
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.CharacterSelection);
		}

	}
	public void PlayBtnPressed(GameObject level){
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.Loading);
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click,false,1);
	}
	/// <summary>
	/// Builds one button from a level prefab and returns it for the levels list.
	/// </summary>
	GameObject CreateLevel(GameObject go){
		GameObject ScrollView = GameObject.FindGameObjectWithTag ("ScrollViewGrid");
		// A temporary instance supplies the Level data. That data is shallow-copied onto the
		// button's own Level component, and the instance is then destroyed.
		GameObject lvlGo = Instantiate (go) as GameObject;
		GameObject levelBtn = Instantiate(Resources.Load("Templates/LevelBtn")) as GameObject;
		levelBtn.name = go.name;
		// Child 1 of the LevelBtn template is the lock marker. It is hidden first and shown again
		// only for a level that stays locked.
		GameObject lockMarker = levelBtn.transform.GetChild (1).gameObject;
		lockMarker.SetActive (false);
		levelBtn.transform.parent = ScrollView.transform;
		levelBtn.transform.localScale = new Vector3(1, 1, 1);
		levelBtn.GetComponent<Level> ().ShallowCopy (lvlGo.GetComponent<Level> ());
		Destroy (lvlGo);
		Level level = levelBtn.GetComponent<Level> ();
		// The first two labels hold the title and the orb goal, for example "Level 3" and "Collect
		// 5 Orbs".
		UILabel[] texts = levelBtn.GetComponentsInChildren<UILabel> ();
		texts [0].text = "Level " + level.number;
		texts [1].text = "Collect " + level.magicRequired + " Orbs";
		// A level counts as open if a PlayerPrefs key exists for it or its prefab is not locked,
		// and the button's Level then has isLocked cleared.
		if (PlayerPrefs.HasKey ("Level" + level.number) || !level.isLocked) {
			lockMarker.SetActive (false);
			level.isLocked = false;
		} else {
			lockMarker.SetActive (true);		
		}
		UIGrid grid = ScrollView.transform.GetComponent<UIGrid> ();
		grid.Reposition ();
		grid.repositionNow = true;
		return levelBtn;
	}
}

public class LevelSorter : IComparer {
	int IComparer.Compare(object x, object y) {
		// Compares the digits of both names as integers. CaseInsensitiveComparer falls back to a
		// normal comparison for non-strings, so Level2 sorts before Level10.
		int levelIndexX = Convert.ToInt32 (Regex.Replace ((x as GameObject).name, "[^0-9]", string.Empty));
		int levelIndexY = Convert.ToInt32 (Regex.Replace ((y as GameObject).name, "[^0-9]", string.Empty));
		return new CaseInsensitiveComparer ().Compare (levelIndexX, levelIndexY);
	}
}
