// The host's part: builds the three prefabs and the two scenes in code, loads "Menu", then reads typed
// commands from standard input and prints one status line after each (see README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into engine input: Start builds the scenes and loads the menu, and Run
/// applies one command, advances its frames, clears one-shot input and returns Status read from the
/// live objects.
/// </summary>
public static class Host
{
    const float Frame = 1 / 60f;

    static void Main()
    {
        Start();
        // Quit is checked before each read, so a command that calls Application.Quit ends the loop
        // without waiting for another line; end of input also ends it.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            // A throwing command, such as an unknown name or a missing number, prints one error
            // line and the loop goes on with the next line.
            try { Console.WriteLine(Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    public static void Start()
    {
        // Each prefab's constructor adds it to Engine.objects, but LoadScene then marks every
        // object destroyed and clears the list, so the prefabs live on only in this dictionary for
        // Instantiate to copy.
        Engine.prefabs = new()
        {
            ["BlackBomb"] = Bomb<BlackBombScript>("BlackBomb"),
            ["WhiteBomb"] = Bomb<WhiteBombScript>("WhiteBomb"),
            ["Broken Hunny Pot"] = Sounding(new GameObject("BrokenHunnyPot"), "break"),
        };
        Engine.scenes = [("Menu", Menu), ("Piglet Arena", Arena)];
        // Time scale is static and a pause leaves it lowered, so a restart sets it back before
        // anything runs.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
        Engine.Frame(Frame);
    }

    static void Menu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenuFunctions>();
        menu.instructionMenu = Closed("Instructions");
        menu.levelMenu = Closed("Levels");
    }

    static void Arena()
    {
        var camera = Make("MainCamera", "MainCamera", 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>();
        var cannon = Sounding(Make("Cannon", "Cannon", -5, -3), "shot");
        cannon.AddComponent<CannonScript>();
        var piglet = Make("Piglet", "Piglet", -5, -3);
        piglet.transform.SetParent(cannon.transform);
        // Engine.Frame skips kinematic bodies, so the piglet neither falls nor moves until
        // something clears isKinematic; SetParent above only records the parent, so neither
        // transform follows the other.
        Body(piglet).isKinematic = true;
        piglet.AddComponent<PigletScript>();

        var score = Make("ScoreManager", "Score Manager", 0, 0).AddComponent<ScoreManager>();
        score.scoreText = score.gameObject.AddComponent<Text>();
        score.levelEndMenu = Sounding(Closed("LevelEndMenu"), "level end");
        score.potEndText = score.levelEndMenu.AddComponent<Text>();
        score.scoreEndText = score.levelEndMenu.AddComponent<Text>();
        var pause = new GameObject("Canvas").AddComponent<PauseMenuFunctions>();
        pause.pauseMenu = Closed("PauseMenu");
        pause.levelEndMenu = score.levelEndMenu;
        pause.piglet = piglet;

        for (var i = 1; i <= 3; i++) Body(Make("Pot" + i, "Pot", i, -3)).gameObject.AddComponent<HunnyScript>();
        var winnie = Sounding(Make("Winnie", "Untagged", 5, -3), "hit");
        winnie.AddComponent<WinnieScript>();
        winnie.AddComponent<CharacterHitScript>();
        Make("Spinner", "Untagged", -3, -2).AddComponent<SpinnerScript>();
        var owl = Make("Owl", "Flying", 2, 3).AddComponent<OwlScript>();
        owl.wing = Make("Wing", "Flying", 2, 3);
        // Instantiate copies the prefab with its scripts marked unstarted, so this bomb joins the
        // scene at (2, 2.2) and gets Start on the next frame.
        owl.bomb = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BlackBomb"), new Vector3(2, 2.2f), owl.transform.rotation);
        owl.wing.transform.SetParent(owl.transform);
        owl.bomb.transform.SetParent(owl.transform);
        Make("Ground", "Ground", 0, -4);
    }

    static GameObject Make(string name, string tag, float x, float y)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y);
        o.AddComponent<Collider2D>();
        return o;
    }

    static GameObject Closed(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The clip is only a name; AudioSource.Play prints "sound: " and that name, so each play shows
    /// in the output.
    /// </summary>
    static GameObject Sounding(GameObject o, string clip)
    {
        o.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        return o;
    }

    /// <summary>
    /// FreezePosition sets both axis flags, so Rigidbody2D.Step zeroes both speeds every frame and
    /// the body holds still until its constraints change.
    /// </summary>
    static Rigidbody2D Body(GameObject o)
    {
        var rb = o.AddComponent<Rigidbody2D>();
        rb.constraints = RigidbodyConstraints2D.FreezePosition;
        return rb;
    }

    static GameObject Bomb<T>(string name) where T : MonoBehaviour, new()
    {
        var o = Sounding(new GameObject(name), "boom");
        o.AddComponent<T>();
        o.AddComponent<Rigidbody2D>().isKinematic = true;
        o.AddComponent<PointEffector2D>().enabled = false;
        return o;
    }

    /// <summary>
    /// Engine.Find returns the last object of that name, so among bombs of one kind the newest
    /// wins; inactive objects are found too.
    /// </summary>
    public static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException("unknown name: " + name);

    // Runs one command, then a frame (or the frames it asks for), and gives the status line.
    public static string Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var frames = 1;
        switch (w.FirstOrDefault())
        {
            case "click":
                // Later words form one argument: "click LoadLevel Piglet Arena" sends the string
                // "Piglet Arena", "click ShowLevels true" sends the bool true, and "click
                // QuitGame" sends nothing.
                var text = string.Join(' ', w.Skip(2));
                object[] args = w.Length < 3 ? [] : [bool.TryParse(text, out var b) ? b : text];
                // The list is copied first because a handler may load a scene and clear
                // Engine.objects; Engine.Call matches by argument types and skips scripts already
                // gone, so an unloaded scene's scripts stop answering.
                foreach (var o in Engine.objects.Where(o => o.activeSelf).ToList()) o.SendMessage(w[1], args);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]));
                break;
            case "tap":
                Touch(TouchPhase.Began, 1);
                break;
            case "press":
                Touch(TouchPhase.Began, 1);
                // "press 0.125" is 7.5 frames, rounded to 8 Stationary frames after the one Began
                // frame.
                Touch(TouchPhase.Stationary, Frames(w[1]));
                break;
            case "key":
                Input.keyDown = Enum.Parse<KeyCode>(w[1]);
                break;
            case "wait":
                frames = Frames(w[1]);
                break;
            case "hit":
            case "near":
                // Each object gets the message naming the other: hit sends OnCollisionEnter2D with
                // a Collision2D, near sends OnTriggerStay2D with the other's Collider2D, which
                // Make adds.
                var (one, other) = (Find(w[1]), Find(w[2]));
                var message = w[0] == "hit" ? "OnCollisionEnter2D" : "OnTriggerStay2D";
                one.SendMessage(message, Contact(w[0], other));
                other.SendMessage(message, Contact(w[0], one));
                break;
            case "anim":
                Find(w[1]).SendMessage(w[2]);
                break;
            default:
                return "unknown command: " + line;
        }
        // Input is cleared only after these frames, so it lasts exactly the command's frames; the
        // Ended touch that Touch leaves is seen in the first of them.
        for (var i = 0; i < frames; i++) Engine.Frame(Frame);
        Input.touches = [];
        Input.keyDown = null;
        return Status();
    }

    /// <summary>
    /// Seconds to whole frames: "0.1" gives 6, "1.5" gives 90.
    /// </summary>
    static int Frames(string seconds) => (int)Math.Round(float.Parse(seconds) * 60);

    // Holds a touch in that phase for that many frames; it ends on the frame after.
    static void Touch(TouchPhase phase, int frames)
    {
        Input.touches = [new Touch { phase = phase }];
        for (var i = 0; i < frames; i++) Engine.Frame(Frame);
        Input.touches = [new Touch { phase = TouchPhase.Ended }];
    }

    static object Contact(string kind, GameObject o) =>
        kind == "hit" ? new Collision2D { gameObject = o } : o.GetComponent<Collider2D>();

    static string Open(string name) => Find(name).activeSelf ? "open" : "closed";

    /// <summary>
    /// In the menu only the two panels are reported; in the arena each named object must exist or
    /// Find throws, and every object whose name starts with Pot or ends with Bomb is listed last.
    /// </summary>
    static string Status()
    {
        var scene = SceneManager.GetActiveScene().name;
        if (scene == "Menu") return $"Menu: instructions {Open("Instructions")}, levels {Open("Levels")}";
        var piglet = Find("Piglet").GetComponent<PigletScript>();
        var score = Find("ScoreManager").GetComponent<ScoreManager>();
        return $"{scene}: score {score.scoreText.text}, cannon {Find("Cannon").transform.rotation.eulerAngles.z:F1}, " +
            $"piglet {(Vector2)piglet.transform.position} v {piglet.GetComponent<Rigidbody2D>().velocity} shot {piglet.shot} " +
            $"paused {piglet.paused}, camera {(Vector2)Find("MainCamera").transform.position}, time scale {Time.timeScale}, " +
            $"pause menu {Open("PauseMenu")}, level end {Open("LevelEndMenu")} {score.potEndText.text} {score.scoreEndText.text}, " +
            string.Join(" ", Engine.objects.Where(o => o.name.StartsWith("Pot") || o.name.EndsWith("Bomb"))
                .Select(o => o.name + (Vector2)o.transform.position));
    }
}
