// The start: builds the menu (scene 0) and a level (scene 1) in code, wiring every field that the
// scripts read as a scene would, and plays them on the UnityEngine stand-in from typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    const float frame = 0.02f;

    public static void Main()
    {
        Start();
        string line;
        // Reads commands until the input ends or a script has called Application.Quit; the quit
        // flag is checked before the next line is read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line);
    }

    // Starts afresh at the menu and plays its first frame, so that its Start has run.
    public static void Start()
    {
        // Reset clears the clock, input and quit flag but not the scene objects, which Load
        // clears; the scene list must be set before Load, which calls the builder at that index.
        Engine.Reset();
        SceneManager.scenes = new Action[] { Menu, Level };
        Engine.Load(0);
        Engine.Frame(frame);
    }

    /// <summary>
    /// Plays one command; a mistyped one, or one naming an unknown object, is reported and skipped.
    /// </summary>
    public static void Run(string line)
    {
        // An empty line leaves no words, so words[0] throws and the line is reported as skipped; a
        // missing argument fails the same way.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds become a whole number of frames by rounding: "wait 4.1" gives 4.1 /
                    // 0.02 = 205 frames, while a negative or very short wait gives none.
                    for (int i = (int)Math.Round(Number(words[1]) / frame); i > 0; i--)
                        Engine.Frame(frame);
                    break;
                case "press":
                    // The key must be one of the KeyCode names, or Enum.Parse throws and the
                    // command is skipped.
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "axis":
                    Input.SetAxis(words[1], Number(words[2]));
                    break;
                case "touch":
                case "leave":
                case "hit":
                    // Each object is told about the other: "touch player orb1" hands player orb1's
                    // collider, then orb1 the player's; both names are looked up before the first
                    // message goes out, so an unknown name sends nothing.
                    for (int i = 1; i <= 2; i++)
                    {
                        GameObject self = Find(words[i]), other = Find(words[3 - i]);
                        if (words[0] == "hit")
                            self.SendMessage("OnCollisionEnter", new Collision(other));
                        else
                            self.SendMessage(words[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
                    }
                    break;
                case "click":
                    // Picks the first behaviour on the object that has a public method of that
                    // name and passes the remaining words as ints, so "click menu LoadLevel 1"
                    // calls LoadLevel(1); with no such behaviour, First throws.
                    var button = Find(words[1]).GetComponents<MonoBehaviour>().First(b => b.GetType().GetMethod(words[2]) != null);
                    button.GetType().GetMethod(words[2]).Invoke(button, words.Skip(3).Select(n => (object)int.Parse(n)).ToArray());
                    break;
                case "slide":
                    // The slider's setter clamps to its range, so in the level, whose maxValue is
                    // 10, "slide slider 12" leaves 10.
                    Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "show":
                    var shown = Find(words[1]);
                    Console.WriteLine(shown.name + (shown.activeSelf ? " (active)" : " (inactive)"));
                    // Lists the public fields and properties that each component's own type adds;
                    // the filter drops those declared by MonoBehaviour or its bases, so a
                    // Transform shows position and rotation but not name or gameObject.
                    foreach (var component in shown.GetComponents<Component>())
                        Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", component.GetType().GetMembers()
                            .Where(m => (m is FieldInfo || m is PropertyInfo) && !m.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
                            .Select(m => m.Name + " " + Show(m is FieldInfo f ? f.GetValue(component) : ((PropertyInfo)m).GetValue(component)))));
                    break;
                default:
                    throw new FormatException("no such command");
            }
        }
        catch (Exception e)
        {
            // Invoke wraps a script's exception in another, so the inner message is the one shown.
            Console.WriteLine("skipped '" + line + "': " + (e.InnerException ?? e).Message);
        }
    }

    static string Show(object value)
    {
        // Arrays and lists print as their items in brackets, a string prints whole, and null
        // prints as nothing.
        return value is IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value + "";
    }

    static GameObject Find(string name)
    {
        // Throwing here turns an unknown name into a skipped command instead of a null dereference
        // further on.
        return GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static float Number(string text)
    {
        // Parsed in the invariant culture, so "0.5" reads the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Scene 0: the menu, with a sliding panel and loose objects that hang until a level is chosen.
    static void Menu()
    {
        new GameObject("menu").AddComponent<MenuButtons>();
        var panel = new GameObject("panel");
        panel.AddComponent<Animator>();
        panel.AddComponent<MovingPanel>();
        foreach (string name in new[] { "title", "cube", "sphere" })
            new GameObject(name).AddComponent<Rigidbody>();
    }

    // Scene 1: a level.
    static void Level()
    {
        var player = Solid("player", "Player");
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<MeshRenderer>();
        var movement = player.AddComponent<PlayerMovement>();
        var light = new GameObject("light").AddComponent<Light>();

        var soundMenu = new GameObject("soundMenu");
        soundMenu.AddComponent<AudioSource>();
        var wave = soundMenu.AddComponent<PlayWave>();
        wave.soundSlider = new GameObject("slider").AddComponent<Slider>();
        wave.soundSlider.maxValue = 10;
        wave.soundSlider.value = 3;
        wave.soundWaiter = new GameObject("cooldown").AddComponent<Image>();
        // One image serves both scripts, as do the light and the sprite array below: six sprites
        // named ring0 to ring5.
        wave.waveVisualImg = movement.waveVisualImg = new GameObject("ring").AddComponent<Image>();
        wave.rings = movement.rings = Enumerable.Range(0, 6).Select(i => new Sprite("ring" + i)).ToArray();
        wave.playerLight = movement.playerLight = light;
        wave.clip = new AudioClip("wave");

        movement.soundMenu = soundMenu;
        movement.waveVisual = movement.waveVisualImg.gameObject;
        movement.waveVisualRelative = new Vector3(0, 0.5f, 0);
        movement.cameraObj = new GameObject("camera");
        movement.cameraObj.transform.position = new Vector3(0, 10, -20);
        movement.camRelative = new Vector3(0, 5, -10);
        movement.Lift = Solid("lift", "Lift");
        movement.Lift.AddComponent<Animator>();
        movement.floors = new[] { new GameObject("floor1"), new GameObject("floor2") };
        movement.win = new GameObject("win");
        movement.deathPrefab = new GameObject("death");
        // The prefab stays inactive; Instantiate copies only its name and tag, so each copy is an
        // active object named death(Clone).
        movement.deathPrefab.SetActive(false);
        movement.orbsCounter = new GameObject("orbs").AddComponent<Text>();
        Solid("ground", "Ground");
        Solid("lava", "Kill");

        // Orb i floats about (3i, 1, 5), one unit either way along X, Y or Z in turn.
        for (int i = 1; i <= 10; i++)
        {
            var orb = Solid("orb" + i, "Untagged");
            orb.transform.position = new Vector3(3 * i, 1, 5);
            var pickup = orb.AddComponent<Pickups>();
            pickup.item = orb.transform;
            // The cast takes the values 0, 1, 2 in turn: orb4 gets 0 again, with min (11, 0, 4)
            // and max (13, 2, 6).
            pickup.vector = (ChooseVector)((i - 1) % 3);
            pickup.min = new Vector3(3 * i - 1, 0, 4);
            pickup.max = new Vector3(3 * i + 1, 2, 6);
        }

        var timer = new GameObject("timer");
        timer.AddComponent<Text>();
        var counter = timer.AddComponent<TimeCounter>();
        counter.time = 60;
        counter.playerObj = player;
    }

    // An object with a tag and a collider, for the contacts that the scripts tell apart by tag.
    static GameObject Solid(string name, string tag)
    {
        // The initializer sets the tag after the constructor has already added the object to the
        // scene.
        var solid = new GameObject(name) { tag = tag };
        solid.AddComponent<Collider>();
        return solid;
    }
}
