/*
 * Keeps one persistent sound player. The first instance claims the static slot in Awake. In Start,
 * any other instance destroys itself, while the kept one adds its audio sources, subscribes to
 * game-state changes and starts the menu music. State changes swap between menu and gameplay
 * music. Sound effects share a small pool of sources, with source 0 reserved for clips whose names
 * mark them as loops.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// Set only by the first Awake, and returned by the Instance property.
	/// </summary>
	private static SoundManager instance;
    public GameManager gameManager;

	public AudioSource playBGMAudioSource;
	public AudioSource mainMenuBGMAudioSource;
	/// <summary>
	/// Start adds sfxAudioCount sources to this list. Index 0 plays "loop" clips and the other
	/// indexes play ordinary effects.
	/// </summary>
	public List<AudioSource> sfxAudioSource = new List<AudioSource>();

	/// <summary>
	/// Index 0 is the menu music and index 1 the gameplay music, so both entries must be assigned.
	/// </summary>
	public AudioClip[] bgmClips;
	public AudioClip[] sfxClips;

	/// <summary>
	/// Size of the effect pool. With the default of 3, ordinary effects go to source 1 or 2.
	/// </summary>
	public int sfxAudioCount=3;

	public static SoundManager Instance{
		get{ return instance; }
	}
	/// <summary>
	/// Values are cast to int and used as indexes into sfxClips, so this order must match that
	/// array.
	/// </summary>
	public enum SoundClipName
	{
		Eating,
		FastRun,
		GameLose,
		MagicCollect,
		SlowWalk,
		Winner,
		Click,
		Character_1,
		Character_2,
		Character_3
	
	}
	void Awake(){
		// Only the first SoundManager to wake sets instance, and Start destroys the rest.
		if (SoundManager.Instance == null)
			instance = this;
	}

	void Start(){
		// A duplicate is destroyed before it subscribes or adds sources, so only the kept instance
		// reacts to state changes.
		if(SoundManager.Instance != null && SoundManager.Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            gameManager = Singleton<GameManager>.Instance;
            gameManager.GameStateChanged += gameManager_OnGameStateChanged;
            // Both music sources are created here as new components, replacing anything assigned
            // to these fields in the inspector.
            mainMenuBGMAudioSource = gameObject.AddComponent<AudioSource>();
            playBGMAudioSource = gameObject.AddComponent<AudioSource>();
            for (int i = 0; i < sfxAudioCount; i++)
            { 
                sfxAudioSource.Add(gameObject.AddComponent<AudioSource>());
            }
            if (!mainMenuBGMAudioSource.isPlaying)
            {
                PlayMainMenuBGMClip();
            }
            // Keeps the instance and all its added sources alive across scene switches.
            DontDestroyOnLoad(Instance.gameObject);
        }
	}

	/// <summary>
	/// GamePlay starts the gameplay music if idle and stops the menu music. MainMenu and every
	/// other state stop the gameplay music and make sure the menu music is playing.
	/// </summary>
	void gameManager_OnGameStateChanged (GameManager.GameState changedState)
	{
		switch (changedState) {
		case GameManager.GameState.GamePlay:
                // Unity's object test is false once a component is destroyed, so these checks skip
                // sources that no longer exist.
                if (playBGMAudioSource)
                {
                    if (!playBGMAudioSource.isPlaying)
                    {
                        PlayPlayBGMClip();
                    }
                }
                if (mainMenuBGMAudioSource)
                {
                    if (mainMenuBGMAudioSource.isPlaying)
                    {
                        StopAudioSource(mainMenuBGMAudioSource);
                    }
                }
                break;
		case GameManager.GameState.MainMenu:
                if (playBGMAudioSource)
                {
                    if (playBGMAudioSource.isPlaying)
                    {
                        StopAudioSource(playBGMAudioSource);
                    }
                }
                if (mainMenuBGMAudioSource)
                {
                    if (!mainMenuBGMAudioSource.isPlaying)
                    {
                        PlayMainMenuBGMClip();
                    }
                }
			break;
		default:
                if (playBGMAudioSource)
                {
                    if (playBGMAudioSource.isPlaying)
                    {
                        StopAudioSource(playBGMAudioSource);
                    }
                }
                if (mainMenuBGMAudioSource)
                {
                    if (!mainMenuBGMAudioSource.isPlaying)
                    {
                        PlayMainMenuBGMClip();
                    }
                }
			break;
		}
	}
	void PlayMainMenuBGMClip(){

		// Clip, volume and loop are set on every call, but Play runs only when the source is idle,
		// so a running menu track is not restarted.
		mainMenuBGMAudioSource.clip = bgmClips[0];
		mainMenuBGMAudioSource.volume = 1;
		mainMenuBGMAudioSource.loop = true;
		if (!mainMenuBGMAudioSource.isPlaying) {
			mainMenuBGMAudioSource.Play();
		}
	}

	void PlayPlayBGMClip(){
		playBGMAudioSource.clip = bgmClips[1];
    	playBGMAudioSource.volume = 1;
		playBGMAudioSource.loop = true;
			// Unlike the menu version this calls Play unconditionally, which restarts the clip.
			// The state handler calls it only when the source is idle.
			playBGMAudioSource.Play();
	}
	
	public void StopAudioSource(AudioSource source)
	{
		source.Stop ();
	}

    public void PlaySFXClip(int clipIndex, bool loop, float volume)
    {
        // Range with int bounds excludes the max, so the result is 1 to sfxAudioCount-1: source 0 is
        // left to looping effects.
        int randomIndex = UnityEngine.Random.Range(1, sfxAudioCount);
        
        // Clips whose lowercase name contains "loop" go to source 0. A different clip already
        // there is stopped and replaced, while the same clip still playing is left running.
        if (sfxClips[clipIndex].name.ToLower().Contains("loop"))
        {
            if (sfxAudioSource[0].clip != null && sfxAudioSource[0].clip.name != sfxClips[clipIndex].name)
            {
                sfxAudioSource[0].Stop();
            }
            if (!sfxAudioSource[0].isPlaying)
            {
                sfxAudioSource[0].clip = sfxClips[clipIndex];
                sfxAudioSource[0].loop = loop;
                sfxAudioSource[0].volume = volume;
                sfxAudioSource[0].Play();
            }
            
        }
        else
        {
            // Other clips overwrite the randomly chosen source, cutting off any effect still
            // playing on it.
            sfxAudioSource[randomIndex].clip = sfxClips[clipIndex];
            sfxAudioSource[randomIndex].loop = loop;
            sfxAudioSource[randomIndex].volume = volume;
            sfxAudioSource[randomIndex].Play();
        }
    }
	

    /// <summary>
    /// Stops both music sources and every effect source. Menu music resumes on the next state
    /// change other than GamePlay.
    /// </summary>
    public void StopAllSounds()
    {
        mainMenuBGMAudioSource.Stop();
        playBGMAudioSource.Stop();
        for (int i = 0; i < sfxAudioSource.Count; i++)
        {
            sfxAudioSource[i].Stop();
        }
    }

    /// <summary>
    /// Stops effects only and leaves the background music running.
    /// </summary>
    public void StopAllRunningSFX()
    {
        for (int i = 0; i < sfxAudioSource.Count; i++)
        {
            sfxAudioSource[i].Stop();
        }
    }
}
