using UnityEngine;

/// <summary>
/// Level class is responsible to keep level specific informations
/// </summary>
public class Level : MonoBehaviour
{
    public int number;
    /// <summary>
    /// This field hides the inherited Object.name, so assigning it does not rename the GameObject.
    /// </summary>
    public string name;
    public string description;
    public bool isLocked;
    public float energyRequired;
    public float magicRequired;
	public Transform[] magicSpawnPoints;
    public Transform[] energySpawnPoints;
    public GameObject playerSpawnPoint;
    public GameObject enemySpawnPoint;
    public float time;
	
	/// <summary>
	/// This function will copy all the variables to a new level.
	/// </summary>
	/// <param name="newLevel">New level.</param>
    public void ShallowCopy(Level newLevel)
    {
        number                  = newLevel.number;
        name                    = newLevel.name;
        description             = newLevel.description;
        isLocked                = newLevel.isLocked;
        energyRequired          = newLevel.energyRequired;
        magicRequired           = newLevel.magicRequired;
        energySpawnPoints       = newLevel.energySpawnPoints;
		magicSpawnPoints        = newLevel.magicSpawnPoints;
        playerSpawnPoint        = newLevel.playerSpawnPoint;
        enemySpawnPoint         = newLevel.enemySpawnPoint;
        time                    = newLevel.time;
    }
    
	/// <summary>
	/// PlayBtnPressed event will do the selected level saving and requested for loading another scene
	/// </summary>
    public void PlayButtonPressed()
    {
        // A level is playable if it is unlocked or a PlayerPrefs key "Level<number>" exists. Level
        // 3 checks "Level3", and the same string is stored as selectedLevel.
        if (PlayerPrefs.HasKey("Level" + number) || !isLocked)
        {
            Singleton<GameManager>.Instance.selectedLevel = "Level" + number;
            Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.Loading);
            SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1.0f);
        }
    }
}
