// The start: plays the engine's part. It builds in code what the scene and prefab files would hold,
// loads "Menus", runs frames and takes typed lines as clicks and keys (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using State = GameManager.GameState;

public static class Example
{
    /// <summary>
    /// Prints the status once after start, then runs one command per input line until input ends,
    /// where ReadLine gives null, or until Application.Quit sets Engine.quit.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    public static void Start()
    {
        // Reset comes first so that a second Start begins from an empty engine rather than on top
        // of the old objects.
        Engine.Reset();
        // Prefabs are registered before any scene exists, since scene scripts fetch them through
        // Resources while they wake.
        Engine.Build(Prefabs);
        Engine.AddScene("Menus", Menus);
        Engine.AddScene("Gameplay", Gameplay);
        // LoadLevel only marks the scene as pending. The first of the 50 frames below builds Menus
        // at its end, and the next frames run Start and Update on it.
        Application.LoadLevel("Menus");
        Engine.Run(1);
    }

    /// <summary>`object method [argument]`, `key Escape` or `wait seconds`; then frames run and the status is returned.</summary>
    public static string Command(string line)
    {
        // Dropping empty entries makes repeated spaces harmless. A blank line leaves the array
        // empty, so words[0] throws inside the try; the error is printed and a second of frames
        // still runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command except wait lets one second pass. For example, "wait 2.5" runs 2.5 / 0.02
        // = 125 frames.
        float seconds = 1;
        try
        {
            // The key counts as down only during the next frame, because Frame clears keysDown
            // after LateUpdate.
            if (words[0] == "key")
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
            else if (words[0] == "wait")
                seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
            else
                Call(Find(words[0]), words[1], words.Skip(2).FirstOrDefault());
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown by the called method in
            // TargetInvocationException, so the inner one is printed to name the real cause; the
            // frames below run either way.
            Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
        }
        Engine.Run(seconds);
        return Status();
    }

    static void Call(GameObject target, string method, string argument)
    {
        // Components are tried in the order they were added, and the first whose type has a public
        // method of that name gets the call. If the type overloads that name, GetMethod throws
        // AmbiguousMatchException.
        foreach (Component c in target.components)
        {
            MethodInfo m = c.GetType().GetMethod(method);
            if (m == null) continue;
            // Every parameter is filled from the same single argument word, and that word is null
            // when the line has only two words.
            m.Invoke(c, m.GetParameters().Select(p => Argument(p.ParameterType, argument)).ToArray());
            return;
        }
        throw new ArgumentException(target.name + " has no " + method);
    }

    static object Argument(Type type, string word)
    {
        // Enum parameters take a member name, GameObject parameters take the name of an active
        // object, and all other types convert with the invariant culture, so "1.5" needs a dot.
        if (type.IsEnum) return Enum.Parse(type, word);
        if (type == typeof(GameObject)) return Find(word);
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        // Inactive objects are skipped, so a hidden menu cannot be addressed. When two active
        // objects share a name, the earlier one in Engine.objects wins.
        return (GameObject)UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).FirstOrDefault(o => o.name == name)
            ?? throw new ArgumentException("no active object " + name);
    }

    public static string Status()
    {
        // The menu part lists every active BaseMenu. A popup therefore appears next to the menu it
        // covers.
        string status = "state: " + Singleton<GameManager>.Instance.currentState
            + "; menu: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(BaseMenu)).Select(m => m.name))
            + "; labels: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Select(l => ((UILabel)l).text));
        SmoothFollowCSharp follow = (SmoothFollowCSharp)UnityEngine.Object.FindObjectOfType(typeof(SmoothFollowCSharp));
        // The camera exists only in the Gameplay scene, so in Menus the test is false and the
        // camera part is left out.
        if (follow) status += "; camera " + follow.transform.position + " player " + follow.tempObj.transform.position;
        return status;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Parenting takes the child out of the roots, so Build and scene unloads reach it only
        // through its parent.
        child.transform.parent = parent.transform;
        return child;
    }

    static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel label = Child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>A menu starts hidden; MenuManager shows it by its state, which is also its name.</summary>
    static T Menu<T>(MenuManager menuManager, State state, bool isPopup = false) where T : BaseMenu
    {
        T menu = new GameObject(state.ToString()).AddComponent<T>();
        menu.state = state;
        menu.isPopup = isPopup;
        // The scene is still being built here, so the menu's Awake and OnEnable wait until
        // MenuManager shows it with SetActive(true).
        menu.gameObject.SetActive(false);
        // MenuManager.PushMenu takes the first menu in this list whose state matches.
        menuManager.menus.Add(menu);
        return menu;
    }

    static AudioClip[] Clips(params string[] names)
    {
        // The clips carry only a name.
        return names.Select(n => new AudioClip { name = n }).ToArray();
    }

    static void Prefabs()
    {
        string[] animals = { "Horse", "Elephant", "Hippo", "Rhino", "Giraffe" };
        for (int i = 0; i < animals.Length; i++)
        {
            GameObject go = new GameObject(animals[i]);
            Animal animal = go.AddComponent<Animal>();
            // Horse gets speed 10 and stamina 100; Giraffe, at i = 4, gets speed 14 and stamina
            // 60.
            animal.maxSpeed = 10 + i;
            animal.stamina = 100 - 10 * i;
            // The child is registered along with its parent and copied with it on Instantiate.
            Child(go, "Shadow").AddComponent<Projector>();
            // Registering takes the object and its children out of the scene. Build then finds
            // nothing new to wake, and the prefab stays unwoken; Instantiate wakes the copies it
            // makes.
            Resources.Register("Characters/" + animals[i], go);
        }
        for (int number = 1; number <= 5; number++)
        {
            Level level = new GameObject("Level" + number).AddComponent<Level>();
            level.number = number;
            // Level n needs 5n magic and has 30 + 30n seconds: Level1 needs 5 and has 60, Level5
            // needs 25 and has 180. Only Level1 starts unlocked.
            level.magicRequired = 5 * number;
            level.time = 30 + 30 * number;
            level.isLocked = number > 1;
            Resources.Register("Levels/Level" + number, level.gameObject);
        }
        GameObject button = new GameObject("LevelBtn");
        button.AddComponent<Level>();
        Label(button, "Title");
        Label(button, "Lock", "Locked");
        Label(button, "Orbs");
        Resources.Register("Templates/LevelBtn", button);
    }

    static void Menus()
    {
        GameObject gameManager = new GameObject("GameManager") { tag = "GameManager" };
        gameManager.AddComponent<GameManager>();
        AdsManager ads = gameManager.AddComponent<AdsManager>();
        // Each state has exactly one slot, so ShowGameStateAd finds one candidate for each.
        ads.adNetworks.Add(new AdNetworkInfo { showThisAdAt = eGameStates.MAINMENU, adPriority = 1 });
        ads.adNetworks.Add(new AdNetworkInfo { showThisAdAt = eGameStates.GAMEOVER, adPriority = 1 });
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.bgmClips = Clips("MenuMusic", "GameplayMusic");
        sound.sfxClips = Clips("Eating", "FastRunLoop", "GameLose", "MagicCollect", "SlowWalkLoop", "Winner", "Click", "Character_1", "Character_2", "Character_3");
        // This MenuManager goes with the Menus scene. Gameplay builds its own, and Singleton finds
        // the new one because the old one then compares equal to null.
        MenuManager menuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
        Menu<MainMenu>(menuManager, State.MainMenu);
        CharacterSelection characters = Menu<CharacterSelection>(menuManager, State.CharacterSelection);
        characters.nameLabel = Label(characters.gameObject, "Name");
        characters.speedLabel = Label(characters.gameObject, "Speed");
        characters.staminaLabel = Label(characters.gameObject, "Stamina");
        foreach (string name in new[] { "NextBtn", "PrevBtn", "SelectBtn", "BackBtn" })
            Child(characters.gameObject, name);
        Label(characters.gameObject, "Lock", "Locked");
        LevelSelection levels = Menu<LevelSelection>(menuManager, State.LevelSelection);
        Child(levels.gameObject, "Grid").AddComponent<UIGrid>().gameObject.tag = "ScrollViewGrid";
        Menu<Loading>(menuManager, State.Loading);
        new GameObject("3DScene").tag = "3DScene";
    }

    static void Gameplay()
    {
        MenuManager menuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
        Menu<BaseMenu>(menuManager, State.GamePlay);
        // Popups keep the menu under them shown when pushed.
        LevelInformation information = Menu<LevelInformation>(menuManager, State.LevelInformation, true);
        information.levelCount = Label(information.gameObject, "LevelCount");
        information.Count = Label(information.gameObject, "OrbCount");
        Menu<GamePause>(menuManager, State.GamePause, true);
        Menu<GameSuccess>(menuManager, State.GameSuccess, true);
        Menu<GameFailure>(menuManager, State.GameFailure, true);
        Menu<GameMessage>(menuManager, State.GameMessage, true);
        // LevelController's Awake instantiates the prefab under Levels/ named by
        // GameManager.selectedLevel, so that must name a registered level such as Level1 before
        // this scene loads. The label assigned below is in place by then, since components wake
        // only after the builder returns.
        LevelController levelController = new GameObject("LevelController").AddComponent<LevelController>();
        levelController.timeLbl = Label(levelController.gameObject, "Time");
        GameObject player = new GameObject("Player");
        player.AddComponent<Player>();
        // Status reads the followed object through this same field.
        new GameObject("Camera").AddComponent<SmoothFollowCSharp>().tempObj = player;
    }
}
