/*
 * Keeps session data that survives scene loads: the chosen animal and level, pause flags and the
 * current menu state. Only one tagged instance survives Awake, and it subscribes its own empty
 * handler to GameStateChanged. ChangeGameStateTo stores the new state before raising that event.
 * Pausing sets Time.timeScale to 0 and resuming sets it back to 1, while makeUIDirtyState raises a
 * flag that a delayed call clears two seconds later.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public bool isUIStateDirty;
	public Player player;
	public bool isPaused = false;
    public bool isSoundPaused;
	public string selectedAnimal;
	public string selectedLevel;
    public int orbRequired;
    public bool showAd;
	
    public delegate void OnGameStateChange (GameState g);
    public event OnGameStateChange GameStateChanged;
    public GameState initialState = GameState.MainMenu;
    public GameState currentState = GameState.NoMenu;//start game with NoMenu state
    
    public enum GameState
    {
		/// <summary>
		/// NoMenu sits at -1, below the menus. Values from MainMenu upward count on from 1, so
		/// CharacterSelection is 2.
		/// </summary>
		NoMenu = -1,
		CrossPromoMenu = 0,
        MainMenu = 1,
        CharacterSelection,
        LevelSelection,
        GamePlay,
        GamePause,
        GameSuccess,
        GameFailure,
        GameInformation,
        ExitPopUp,
        Loading,
        GameMessage,
        LevelInformation
    }
    
    public bool isAdShow=true;
    public bool isFirstPlay=true;
    
    public NavigationManager navigationManager = new NavigationManager();

    void Awake()
    {
        // A second object tagged GameManager destroys itself, so the first copy keeps its state.
        if (GameObject.FindGameObjectsWithTag("GameManager").Length > 1)
        {
            Destroy(gameObject);
        }
        else 
        {
            DontDestroyOnLoad(gameObject);
            Singleton<GameManager>.Instance.GameStateChanged += new OnGameStateChange(HandleGameStateChanged);
        }
        
		Singleton<GameManager>.Instance.isSoundPaused=false;
    }
	
	void Start()
	{
        makeUIDirtyState();
    }
    
	void Update ()
	{
	}

    void HandleGameStateChanged(GameState g)
    {
    }
    
    public void ChangeGameStateTo(GameState g)
    {
        currentState = g;
        GameStateChanged(g);
    }
    
    public void PauseGame()
    {
        isPaused = true;
        Time.timeScale = 0;
    }
    
    public void UnPauseGame()
    {
        isPaused = false;
        Time.timeScale = 1;
    }
   
    public void makeUIDirtyState()
    {
        isUIStateDirty = true;
        // Invoke runs on scaled time, so while PauseGame holds timeScale at 0 the flag is not
        // cleared.
        Invoke("stopUIDirtyState", 2.0f);
    }

    private void stopUIDirtyState()
    {
        isUIStateDirty = false;
    }
    
    //This function is called when the scene ends
	public void OnDestroy()
	{
		//If there are no more Singleton objects, 
		//then make applicationIsQuitting = true.
		//This solves the problem where OnDestroy() only marks the object for deconstruction
		//and ends up falsely returning null during OnApplicationQuit.
		if(GameObject.FindObjectsOfType(typeof(GameManager)).Length < 1)
		{
			Singleton<GameManager>.applicationIsQuitting = true;
		}
	}
}
