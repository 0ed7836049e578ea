using UnityEngine;

/// <summary>
/// Loads the selected level and counts its time down while the game is played.
/// </summary>
public class LevelController : Singleton<LevelController>
{
    public Level level;
    public float time;
    public UILabel timeLbl;

    void Awake()
    {
        GameObject levelGO = Instantiate(Resources.Load("Levels/" + Singleton<GameManager>.Instance.selectedLevel)) as GameObject;
        level = levelGO.GetComponent<Level>();
    }

    void Start()
    {
        // The level information panel opens at level start; its Awake sets the time.
        Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.LevelInformation);
    }

    void Update()
    {
        if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePlay && time > 0)
        {
            time -= Time.deltaTime;
            timeLbl.text = getTime();
        }
    }

    /// <summary>
    /// The time left as minutes:seconds.
    /// </summary>
    public string getTime()
    {
        int seconds = (int)time;
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
}
