// Example host: does the editor's and the player's part for the game's scripts on the stand-in for the
// Unity engine. It builds each scene in code, laying the levels out from a text map, sets the fields as
// the editor-made scenes would, and runs frames for typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameHost
{
    /// <summary>
    /// Numbers are parsed and printed in the invariant culture, so "0.5" reads and prints the same
    /// on any machine.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    /// <summary>
    /// AudioManager gets one Sound per name, each with a clip of the same name, and only "Music"
    /// loops.
    /// </summary>
    static readonly string[] Sounds = { "Music", "Destroyed", "WinSound", "Gems", "MirrorReflect", "Teleported", "WallBounce" };

    /// <summary>
    /// One string per row of the map text, and row index y becomes world y = -y in BuildLevel.
    /// </summary>
    readonly string[] map;
    readonly AudioMixer mixer = new AudioMixer();
    /// <summary>
    /// Holds the last object made under each name in the current scene. A later Make with the same
    /// name replaces the entry, so names shared by many cells, such as "Wall", point at the last
    /// one laid out.
    /// </summary>
    readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    /// <summary>
    /// Registers the scenes, loads scene 0 and runs one frame.
    /// </summary>
    public GameHost(string mapText)
    {
        // Removing carriage returns keeps a stray '\r' off each row's end, and a trailing newline
        // only adds an empty row that lays out nothing.
        map = mapText.Replace("\r", "").Split('\n');
        Engine.Reset();
        Engine.AddScene(0, "Menu", BuildMenu);
        Engine.AddScene(1, "LevelSelect", BuildLevelSelect);
        // Levels 1 to 10 take build indices 2 to 11. Because script is declared inside the loop,
        // each lambda keeps its own level's type.
        for (var level = 1; level <= 10; level++) {
            // The level's script class is found by its name, "Level" plus the number, in
            // GameManager's assembly.
            var script = typeof(GameManager).Assembly.GetType("Level" + level);
            Engine.AddScene(level + 1, "Level" + level, () => BuildLevel(script));
        }
        // No frame is running yet, so the load happens at once: the menu is built and Awake runs,
        // and the next RunFrame calls Start and Update.
        SceneManager.LoadScene(0);
        Engine.RunFrame();
    }

    /// <summary>
    /// Runs one command line and returns the state line, or quit once Application.Quit was called.
    /// </summary>
    public string Run(string line)
    {
        // The first word picks the command, so the caller passes only non-blank lines.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each command runs one frame unless wait sets another count.
        var frames = 1.0;
        switch (words[0]) {
            case "click":
                // The camera maps a screen point to the same world point, and the button counts as
                // down only during the next frame.
                Engine.Click(new Vector3(float.Parse(words[1], Invariant), float.Parse(words[2], Invariant)));
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "press":
                // The optional third word is passed as the method's argument.
                if (!Press(words[1], words.Length > 2 ? words[2] : null)) {
                    return "no script has " + words[1];
                }
                break;
            case "show":
            case "hide":
                // Only objects of the current scene can be shown or hidden, because each builder
                // clears named.
                named[words[1]].SetActive(words[0] == "show");
                break;
            case "wait":
                // Seconds become whole frames of 0.02 s. For example, "wait 1" gives 50 frames,
                // and "wait 0" runs none.
                frames = Math.Round(float.Parse(words[1], Invariant) / Engine.FrameTime);
                break;
            default:
                return "unknown command: " + words[0];
        }
        for (var frame = 0; frame < frames; frame++) {
            Engine.RunFrame();
        }
        // Once Application.Quit has set Engine.quit, no state line is returned.
        return Engine.quit ? "quit" : State();
    }

    /// <summary>
    /// What a Button's OnClick or a Slider's On Value Changed does: calls the public method of that
    /// name on the loaded scripts' first one that has it.
    /// </summary>
    static bool Press(string name, string value)
    {
        // Only scripts on active objects are searched, in the order the objects were made and then
        // their components were added.
        foreach (var script in Object.FindObjectsOfType<MonoBehaviour>()) {
            // DeclaredOnly matches methods of the script's own class, so inherited public ones
            // such as StartCoroutine are never called this way.
            var method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (method != null) {
                var parameters = method.GetParameters();
                // The text value is converted to the parameter's type, e.g. "0.5" to a float for a
                // slider handler.
                method.Invoke(script, parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType, Invariant) });
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds one line of key=value words for the active scene. Preferences appear only once saved,
    /// and each scene's own part appears only while its script is loaded.
    /// </summary>
    public string State()
    {
        var words = new List<string> { "scene=" + SceneManager.GetActiveScene().name };
        // Index 0 maps to "LevelProgress" and 1 to 10 map to "starsOfLevel1" to "starsOfLevel10".
        foreach (var key in Enumerable.Range(0, 11).Select(level => level == 0 ? "LevelProgress" : "starsOfLevel" + level)) {
            if (PlayerPrefs.HasKey(key)) {
                words.Add(key + "=" + PlayerPrefs.GetInt(key));
            }
        }
        foreach (var key in new[] { "BallSpeed", "GameVolume" }) {
            if (PlayerPrefs.HasKey(key)) {
                words.Add(key + "=" + PlayerPrefs.GetFloat(key).ToString(Invariant));
            }
        }
        words.Add("volume=" + AudioListener.volume.ToString(Invariant));
        // Only the menu and level scenes make the fade objects, both through AddGameManager.
        if (named.ContainsKey("fadein")) {
            words.Add("fadein=" + named["fadein"].activeInHierarchy);
            words.Add("fadeout=" + named["fadeout"].activeInHierarchy);
        }
        var manager = Object.FindObjectOfType<GameManager>();
        // With isLevel set, this reads the ball tagged "Player", the exit tagged "End" and the
        // level panels.
        if (manager != null && manager.isLevel) {
            var ball = GameObject.FindGameObjectWithTag("Player");
            words.Add("moves=" + manager.moves);
            words.Add("gems=" + manager.gemsLeft);
            words.Add("ball=" + Pair(ball.transform.position));
            words.Add("velocity=" + Pair(ball.GetComponent<Rigidbody2D>().velocity));
            words.Add("paused=" + manager.isPaused);
            // An Animator bool that was never set reads as false.
            words.Add("exit=" + GameObject.FindGameObjectWithTag("End").GetComponent<Animator>().GetBool("endActive"));
            words.Add("complete=" + named["LevelComplete"].activeInHierarchy);
            words.Add("continue=" + manager.btnContinue.activeInHierarchy);
            // This is the name of one of the sprites stars0 to stars3 given in BuildLevel.
            words.Add("stars=" + manager.stars.sprite.name);
        }
        var levelSelect = Object.FindObjectOfType<LevelSelectManager>();
        if (levelSelect != null) {
            // Each button prints as number:on/off:sprite name, e.g. "1:on:lvlButton1".
            words.Add("levels=" + string.Join(",", levelSelect.levels.Select((button, i) =>
                (i + 1) + ":" + (button.interactable ? "on" : "off") + ":" + button.GetComponent<Image>().sprite.name)));
        }
        if (Object.FindObjectOfType<MenuScript>() != null) {
            // Lists only the panels that are active, in this fixed order.
            words.Add("panels=" + string.Join(",", new[] { "MainMenu", "Options", "Credits" }.Where(panel => named[panel].activeInHierarchy)));
            words.Add("slider=" + named["Volume"].GetComponent<Slider>().value.ToString(Invariant));
            words.Add("slow=" + Colour(named["Slow"].GetComponent<Text>().color));
            words.Add("fast=" + Colour(named["Fast"].GetComponent<Text>().color));
        }
        return string.Join(" ", words);
    }

    static string Pair(Vector2 v) => "(" + Round(v.x) + "," + Round(v.y) + ")";

    /// <summary>
    /// Adding 0.0 turns a rounded -0 into +0, so e.g. -0.04 prints as "0.0" and not "-0.0".
    /// </summary>
    static string Round(float value) => (Math.Round(value, 1) + 0.0).ToString("0.0", Invariant);

    /// <summary>
    /// A colour as the screen shows it: each component clamped to 0–1, then given in 0–255.
    /// </summary>
    static string Colour(Color c) => "(" + string.Join(",", new[] { c.r, c.g, c.b }.Select(v => Math.Round(Math.Clamp(v, 0f, 1f) * 255))) + ")";

    /// <summary>
    /// Builds the menu scene and sets MenuScript's private fields as the editor would, with a ball
    /// at the origin.
    /// </summary>
    void BuildMenu()
    {
        named.Clear();
        // The same mixer goes to both scripts and outlives scene loads, because the host owns it.
        var audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.am = mixer;
        audio.sounds = Sounds.Select(name => new Sound { name = name, clip = new AudioClip { name = name }, loop = name == "Music" }).ToArray();
        AddGameManager();
        var menu = Make("Menu").AddComponent<MenuScript>();
        menu.am = mixer;
        Set(menu, "slow", Make("Slow").AddComponent<Text>());
        Set(menu, "fast", Make("Fast").AddComponent<Text>());
        Set(menu, "volumeSlider", Make("Volume").AddComponent<Slider>());
        Set(menu, "mainMenu", Make("MainMenu"));
        // Options and Credits start hidden, and MainMenu starts shown.
        Set(menu, "optionsMenu", Make("Options", active: false));
        Set(menu, "creditsMenu", Make("Credits", active: false));
        MakeBall(0, 0);
    }

    void BuildLevelSelect()
    {
        named.Clear();
        var levelSelect = Make("LevelSelect").AddComponent<LevelSelectManager>();
        // Ten buttons named Level1 to Level10, each with an Image whose sprite the script sets.
        levelSelect.levels = Enumerable.Range(1, 10).Select(level => {
            var button = Make("Level" + level);
            button.AddComponent<Image>();
            return button.AddComponent<Button>();
        }).ToArray();
        levelSelect.lvlButton0 = Blank("lvlButton0");
        levelSelect.lvlButton1 = Blank("lvlButton1");
        levelSelect.lvlButton2 = Blank("lvlButton2");
        levelSelect.lvlButton3 = Blank("lvlButton3");
    }

    /// <summary>
    /// Lays the map out: column x, row y at world point (x, -y).
    /// </summary>
    void BuildLevel(Type script)
    {
        // Load has already removed the old scene's objects, and clearing named keeps their names
        // from leaking into this scene.
        named.Clear();
        var manager = AddGameManager();
        manager.stars0 = Blank("stars0");
        manager.stars1 = Blank("stars1");
        manager.stars2 = Blank("stars2");
        manager.stars3 = Blank("stars3");
        manager.stars = Make("Stars").AddComponent<Image>();
        // The star image starts on the stars0 sprite.
        manager.stars.sprite = manager.stars0;
        Set(manager, "PauseMenuUI", Make("PauseMenu", active: false));
        Set(manager, "lvlComplete", Make("LevelComplete", active: false));
        manager.btnContinue = Make("Continue");
        // The level's own script, found by name in the constructor, goes on an object tagged
        // "LevelManager".
        Make("LevelManager", tag: "LevelManager").AddComponent(script);

        // The two mirror prefabs refer to each other. The '/' prefab is made first with no
        // partner, the '\' prefab points to it, and only then does the '/' prefab's m2 get the '\'
        // prefab. MakePrefab takes both out of the scene so they never run but can still be
        // cloned.
        var slash = Engine.MakePrefab(Mirror('/', 0, 0, null));
        var backslash = Engine.MakePrefab(Mirror('\\', 0, 0, slash));
        Set(slash.GetComponent<Mi1>(), "m2", backslash);
        for (var y = 0; y < map.Length; y++) {
            for (var x = 0; x < map[y].Length; x++) {
                // Any other character, such as a space, leaves the cell empty. For example, 'E' at
                // row 2, column 3 sits at (3, -2).
                switch (map[y][x]) {
                    case 'S':
                        Cell("Start", "Start", x, -y, typeof(StartScript), typeof(Animator));
                        // The ball starts on the Start cell's point.
                        MakeBall(x, -y);
                        break;
                    case 'G': Cell("Gem", "Gemz", x, -y, typeof(GemScript)); break;
                    case 'E': Cell("End", "End", x, -y, typeof(EndScript), typeof(Animator)); break;
                    case 'W': Cell("Wall", "Untagged", x, -y, typeof(WallScript)); break;
                    case 'X': Cell("Destroyer", "Untagged", x, -y, typeof(DestroyerScript)); break;
                    case '1': Cell("Teleporter1", "T1", x, -y, typeof(Tel1)); break;
                    case '2': Cell("Teleporter2", "T2", x, -y, typeof(Tel2)); break;
                    case '/': Mirror('/', x, -y, backslash); break;
                    case '\\': Mirror('\\', x, -y, slash); break;
                }
            }
        }
    }

    GameManager AddGameManager()
    {
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.fadein = Make("fadein");
        // fadein starts active and fadeout starts hidden.
        manager.fadeout = Make("fadeout", active: false);
        return manager;
    }

    /// <summary>
    /// A mirror piece: Mi1 or Mi2 with its collider, and a child holding Mirror1Script or
    /// Mirror2Script with a small collider. other is the prefab of the flipped piece.
    /// </summary>
    GameObject Mirror(char kind, float x, float y, GameObject other)
    {
        var piece = Cell("Mirror" + kind, "Untagged", x, y, kind == '/' ? typeof(Mi1) : typeof(Mi2));
        // The '/' piece's field is m2 and the '\' piece's is m1, and both hold the prefab of the
        // flipped piece.
        Set(piece.GetComponent<MonoBehaviour>(), kind == '/' ? "m2" : "m1", other);
        var mirror = Cell("Mirror", "Untagged", x, y, kind == '/' ? typeof(Mirror1Script) : typeof(Mirror2Script));
        mirror.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        // The parent is set after placing, and the parent setter keeps the world position, so the
        // child sits at local (0,0) over its piece.
        mirror.transform.parent = piece.transform;
        return piece;
    }

    void MakeBall(float x, float y)
    {
        var ball = Cell("Ball", "Player", x, y, typeof(Rigidbody2D), typeof(BallController), typeof(SpriteRenderer));
        // With a 0.2 box, the ball meets a 1×1 cell only when both offsets are under (0.2 + 1) / 2
        // = 0.6.
        ball.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
    }

    /// <summary>
    /// An object with the given components and a 1×1 BoxCollider2D.
    /// </summary>
    GameObject Cell(string name, string tag, float x, float y, params Type[] components)
    {
        var cell = Make(name, tag);
        cell.transform.position = new Vector3(x, y);
        // BoxCollider2D is added after the listed types, so GetComponent<MonoBehaviour> on a
        // mirror piece finds its script.
        foreach (var component in components.Append(typeof(BoxCollider2D))) {
            cell.AddComponent(component);
        }
        return cell;
    }

    GameObject Make(string name, string tag = "Untagged", bool active = true)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.SetActive(active);
        // Every made object is registered by name, and a repeated name overwrites the earlier
        // entry.
        named[name] = gameObject;
        return gameObject;
    }

    /// <summary>
    /// The sprite carries only its name, which State prints.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// Sets a field as the editor does, private [SerializeField] ones too.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
