/// <summary>
/// Character selection to select either animal OR player CHARACTERS
/// </summary>
using UnityEngine;
using System.Collections;

public class CharacterSelection : BaseMenu
{
	/// <summary>
	/// Index into animals of the animal on display. It starts at 0 and is kept in range by the Next
	/// and Prev wrap-around.
	/// </summary>
	private int selectedAnimal;
	
    /// <summary>
    /// Instantiated animal GameObjects, in the order Resources.LoadAll returned the prefabs.
    /// </summary>
    private ArrayList animals = new ArrayList();
    public UILabel nameLabel;
    public UILabel speedLabel;
    public UILabel staminaLabel;

    void OnEnable()
    {
        UniversalAnalytics.LogScreenView("Character Selection");
    }
    
    // Update is called once per frame
    void Update ()
    {
        if ( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // Escape goes straight to the main menu by pushing it onto the menu stack.
            Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.MainMenu);
        }
    }

    void Start()
    {
        Object[] objs = Resources.LoadAll("Characters");
		// The first four loaded prefabs get an unlock key before any animal is built, so
		// CreateAnimal sees them as unlocked. Fewer than four prefabs makes this indexing throw.
		PlayerPrefs.SetInt(((GameObject)objs[0]).name,1);
		PlayerPrefs.SetInt(((GameObject)objs[1]).name,1);
		PlayerPrefs.SetInt(((GameObject)objs[2]).name,1);
		PlayerPrefs.SetInt(((GameObject)objs[3]).name,1);
		foreach (Object o in objs)
        {
            GameObject go = CreateAnimal(o as GameObject);
            animals.Add(go);
        }
        // Every instance starts hidden. RenderAnimal then shows only the current one and fills the
        // labels.
        HideAllAnimals();
        RenderAnimal();
    }

    public void SelectBtnPressed()
    {
        Animal animal = (animals[ selectedAnimal ] as GameObject).GetComponent<Animal>();
	
		// Locked animals are ignored. An unlocked pick is stored by name on GameManager before the
		// level selection menu is pushed.
		if(animal.isLocked != true)
		{
			string animalName = (animals[ selectedAnimal ] as GameObject).name;
			Debug.Log("Selected animal: " + animalName );
			Singleton<GameManager>.Instance.selectedAnimal = animalName;
			Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.LevelSelection);
			UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_GAMEPLAY,"Select Character",animalName,0);//Category , Action, label, value.
		}
    }
    public void unlockCharacter()
    {
		
        
        Animal animal = (animals[ selectedAnimal ] as GameObject).GetComponent<Animal>();
        string name = animal.gameObject.name;
       
        // Strips a seven-character suffix starting at the first "(", such as "(Clone)". For
        // "Cat(Clone)" the index is 3, and 3 + 7 = 10 fits the length of 10, leaving "Cat" as the
        // PlayerPrefs key.
        int cloneIndex = name.IndexOf("(");
        if (cloneIndex >= 0 && cloneIndex + 7 <= name.Length)
            name = name.Remove(cloneIndex, 7);
        PlayerPrefs.SetInt(name, 1);
        animal.isLocked = false;


        // Hides the child at index 7, the one RenderAnimal shows while the current animal is
        // locked.
        transform.GetChild( 7 ).gameObject.SetActive( false );
    }

    // Alter the layermask on all children walking down the tree.
    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;
        foreach (Transform child in obj.transform)
            SetLayerRecursively(child.gameObject, newLayer);
    }

    
    /// <summary>
    /// Clones a prefab under the object tagged "3DScene", at its local origin and 1.4 times larger,
    /// with its whole hierarchy moved to the UI layer.
    /// </summary>
    GameObject CreateAnimal(GameObject go)
    {
        GameObject gamePlayGO = GameObject.FindGameObjectWithTag("3DScene");

       
        GameObject animalGO = Instantiate(go) as GameObject;
        animalGO.name = go.name;
        animalGO.transform.parent = gamePlayGO.transform;
        animalGO.transform.position = new Vector3(0, 0, 0);
        animalGO.transform.localPosition = new Vector3(0, 0, 0 );
        animalGO.transform.localScale *= 1.4f;

        SetLayerRecursively(animalGO, LayerMask.NameToLayer("UI"));
      
        // Lock state comes only from whether PlayerPrefs has a key named after the prefab. The
        // stored value is not read.
        Animal animal = animalGO.GetComponent<Animal>();
        //if not found the key by default animals are locked. 
        if(PlayerPrefs.HasKey(go.name) == false)
            animal.isLocked = true;
        else
            animal.isLocked = false;

        animalGO.GetComponentInChildren<Projector>().enabled = false;
	    return animalGO;
    }

    void HideAllAnimals()
    {
        foreach (GameObject a in animals)
            a.SetActive(false);
    }

    void ShowAnimalAt(int index)
    {
        GameObject go = animals[index] as GameObject;
        go.SetActive(true);
    }

    void HideAnimalAt(int index)
    {
        GameObject go = animals[index] as GameObject;
        go.SetActive(false);
    }

    void RenderAnimal()
    {
        HideAllAnimals();
        ShowAnimalAt(selectedAnimal);
        
        Animal animal = (animals[ selectedAnimal ] as GameObject).GetComponent<Animal>();
        if (animal.isLocked)
        {
            // Child 7 acts as the lock indicator: it is shown for a locked animal and hidden
            // otherwise.
            transform.GetChild(7).gameObject.SetActive(true);

            
        }
        else
        {
            transform.GetChild(7).gameObject.SetActive(false);
        }
        if (animal == null)
            return;

        if (nameLabel != null)
            nameLabel.text = animal.name;

        if (speedLabel != null)
            speedLabel.text = "Speed: " + animal.maxSpeed;

        if (staminaLabel != null)
            staminaLabel.text =  "Stamina: " + animal.stamina;
        // The animal's sound plays only while CharacterSelection is the current state, and only
        // for indices 0 to 2. Other indices play no sound.
        if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.CharacterSelection)
        {
            
            switch (selectedAnimal)
            {
                case 0:
                    SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Character_1, false, 1.0f);//Horse Sound
                    break;
                case 1:
                    SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Character_2, false, 1.0f);//Elephant Sound
                    break;
                case 2:
                    SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Character_3, false, 1.0f);//Hippo Sound
                    break;
            }
        }
    }

    public void NextAnimalBtnPressed()
    {
        selectedAnimal++;
        // Wraps past the end: with five animals, index 4 becomes 5, which resets to 0.
        if (selectedAnimal >= animals.Count)
            selectedAnimal = 0;

        RenderAnimal();
        SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1.0f);
	}

    public void PrevAnimalBtnPressed()
    {
        selectedAnimal--;
        // Wraps below the start: from 0 the index goes to -1 and then to the last index.
        if (selectedAnimal < 0)
            selectedAnimal = animals.Count - 1;

        RenderAnimal();
        SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1.0f);
	}
}
