// Does the Unity player's part on the console: builds the menu and the level scenes, wires each
// script's objects, runs frames of 0.1 s and reads one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one scene at a time. Every object made for the scene sits in objects, in creation order.
/// That order is also the order in which Start, Update and due invokes run. Load empties the list
/// before it builds the next scene.
/// </summary>
class Player
{
    /// <summary>
    /// This is the highest scene index a LoadLevel request may name. LoadRequestedScene refuses
    /// anything outside 0 to 20 and keeps the current scene.
    /// </summary>
    const int LastScene = 20;
    /// <summary>
    /// Each frame moves game time on by this much times Time.timeScale, so wait 2.1 runs 21 frames.
    /// </summary>
    const float FrameSeconds = 0.1f;
    /// <summary>
    /// Used only by Show, to print one levelComplete_ prefs key per mode, such as
    /// levelComplete_oil.
    /// </summary>
    static readonly string[] Modes = { "oil", "container", "garbage", "wood" };

    readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// The Collider on truck_body, which goes with every trigger message. It is null in the menu
    /// scene, and Shown relies on that to tell there is no truck.
    /// </summary>
    Collider cab;
    /// <summary>
    /// The trigger object the cab is in, or null. Frame sends it OnTriggerStay while it is shown.
    /// </summary>
    GameObject inside;

    static void Main()
    {
        var player = new Player();
        player.Load(0);
        string line;
        // The loop ends when a script has called Application.Quit, when input runs out, or on a
        // quit line. The quit check comes first, so after a yes click no further line is read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            player.Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (Application.quitRequested)
            Console.WriteLine("the game quit");
    }

    /// <summary>Builds scene 0 (the menu) or a level scene 1-20, then calls Start on its scripts.</summary>
    void Load(int index)
    {
        // Per-scene state is reset, and loadedLevel is set before any script's Start runs, so
        // Start sees the new index.
        objects.Clear();
        cab = null;
        inside = null;
        Application.loadedLevel = index;
        Console.WriteLine("loaded scene " + index);
        if (index == 0)
            AddScript(typeof(mainMenuController), "mainMenu");
        else
        {
            ((gameController)AddScript(typeof(gameController), "gameController")).timer = 60;
            AddScript(typeof(map), "map");
            var truckBody = AddScript(typeof(mCar), "truck_body").gameObject;
            truckBody.tag = "Player";
            // Only truck_body gets a Collider, and it becomes cab for Enter, Leave and Frame.
            cab = (Collider)truckBody.AddComponent(typeof(Collider));
            AddScript(typeof(myTruck), "truck");
            for (int bay = 1; bay <= 4; bay++)
                ((stageTrigger)AddScript(typeof(stageTrigger), "parking" + bay)).bay = bay;
            AddScript(typeof(levelComplete), "parkingSpot");
            // myPlane carries no script; it only exists so that hit can name it as something to
            // touch.
            Object("myPlane");
        }
        // Start runs only after every script and its fields are wired, so a script's Start can use
        // objects that later scripts' fields created.
        foreach (var go in objects.ToArray())
            go.SendMessage("Start");
    }

    /// <summary>
    /// Returns the object with that name, or makes it. A new object whose name ends in Dg, or the
    /// one named loading, starts hidden; all others start shown. Two scripts with a field of the
    /// same name share one object.
    /// </summary>
    GameObject Object(string name)
    {
        var go = objects.Find(o => o.name == name);
        if (go == null)
        {
            go = new GameObject(name);
            go.SetActive(!name.EndsWith("Dg") && name != "loading");
            objects.Add(go);
        }
        return go;
    }

    /// <summary>Puts the script on the named object and gives each of its public object, Text and Image fields an object named as the field.</summary>
    MonoBehaviour AddScript(Type type, string objectName)
    {
        // Only public instance fields declared on the script's own type are wired. A Text or Image
        // field gets a fresh component on the object named like the field, which is what Show
        // later prints.
        var script = (MonoBehaviour)Object(objectName).AddComponent(type);
        foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Object(field.Name));
            else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image))
                field.SetValue(script, Object(field.Name).AddComponent(field.FieldType));
        }
        return script;
    }

    IEnumerable<MonoBehaviour> Scripts()
    {
        // This includes scripts on hidden objects, so their invokes still come due.
        return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
    }

    void Command(string[] words)
    {
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            case "escape" when words.Length == 1:
                Frame(KeyCode.Escape);
                break;
            // Seconds are rounded to whole frames, so wait 2.1 runs 21 frames. A negative or
            // unreadable number falls through to the usage message.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0:
                for (int frame = (int)Math.Round(seconds / FrameSeconds); frame > 0; frame--)
                    Frame(KeyCode.None);
                break;
            case "speed" when words.Length == 2 && int.TryParse(words[1], out var kph):
                // No frame runs here. The value simply stays until a script reads it.
                CarMain.my_speedKph = kph;
                break;
            case "enter" when words.Length == 2:
                Enter(words[1]);
                break;
            case "exit" when words.Length == 1:
                if (!Leave())
                    Console.WriteLine("the truck is in no trigger");
                break;
            case "hit" when words.Length == 3:
                Hit(words[1], words[2]);
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                Console.WriteLine("not a command: " + string.Join(" ", words) + " (click METHOD, escape, wait S, speed K, enter NAME, exit, hit PART NAME, show, quit)");
                break;
        }
    }

    /// <summary>One frame: the trigger the cab is in, Update on each shown object, the due invokes, then a requested scene.</summary>
    void Frame(KeyCode key)
    {
        Input.keyDown = key;
        // While a script holds timeScale near zero, time barely advances, so invokes and timers
        // stall.
        Time.deltaTime = FrameSeconds * Time.timeScale;
        Time.timeAsDouble += Time.deltaTime;
        if (inside != null && inside.activeSelf)
            inside.SendMessage("OnTriggerStay", cab);
        // Update reaches shown objects only. Due invokes, on the other hand, run on every script.
        foreach (var go in objects.ToArray())
            if (go.activeSelf)
                go.SendMessage("Update");
        foreach (var script in Scripts())
            script.RunDueInvokes();
        Input.keyDown = KeyCode.None;
        // A scene requested mid-frame loads only after the whole frame has run in the old scene.
        LoadRequestedScene();
    }

    void LoadRequestedScene()
    {
        if (Application.requestedLevel is int index)
        {
            // The request is cleared before Load, so a request made during the new scene's Start
            // survives until after the next frame or click.
            Application.requestedLevel = null;
            if (index < 0 || index > LastScene)
                Console.WriteLine("there is no scene " + index + " (0-" + LastScene + "); scene " + Application.loadedLevel + " stays");
            else
                Load(index);
        }
    }

    void Click(string methodName)
    {
        foreach (var script in Scripts())
        {
            // The first script in object order with a public parameterless method of that name,
            // declared on its own class, wins. Its requested scene then loads at once, with no
            // frame run; for example, click level17_ButtonMethod lands in scene 17.
            var method = script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (method == null)
                continue;
            method.Invoke(script, null);
            LoadRequestedScene();
            return;
        }
        Console.WriteLine("no button calls " + methodName + " in scene " + Application.loadedLevel);
    }

    GameObject Shown(string name)
    {
        var go = objects.Find(o => o.name == name && o.activeSelf);
        // In the menu, cab is null, so every enter, hit and exit target is refused with the
        // no-truck message.
        if (cab != null && go != null)
            return go;
        Console.WriteLine(cab == null ? "there is no truck in scene " + Application.loadedLevel : "no shown object " + name + " in this scene");
        return null;
    }

    /// <summary>The cab drives into the named trigger, first leaving the one it is in.</summary>
    void Enter(string name)
    {
        var trigger = Shown(name);
        if (trigger == null)
            return;
        // Leaving first means the old trigger gets OnTriggerExit before the new one gets
        // OnTriggerEnter, even when both are the same object.
        Leave();
        inside = trigger;
        trigger.SendMessage("OnTriggerEnter", cab);
    }

    bool Leave()
    {
        if (inside == null)
            return false;
        var left = inside;
        inside = null;
        left.SendMessage("OnTriggerExit", cab);
        return true;
    }

    void Hit(string part, string name)
    {
        // The part object is looked up only after Shown succeeds, so no object is made in the menu
        // scene.
        if (part != "truck_body" && part != "truck")
            Console.WriteLine("the truck's parts are truck_body and truck, not " + part);
        else if (Shown(name) is GameObject other)
            Object(part).SendMessage("OnCollisionEnter", new Collision { gameObject = other });
    }

    void Show()
    {
        // The tests split the output on this "scene: " header, so it must stay the first line of
        // each show.
        Console.WriteLine("scene: " + Application.loadedLevel);
        Console.WriteLine("time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        Console.WriteLine("shown: " + string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name)));
        foreach (var go in objects)
            foreach (var component in go.components)
            {
                if (component is Text text)
                    Console.WriteLine(go.name + ": " + text.text);
                if (component is Image image)
                    Console.WriteLine(go.name + ": fill " + image.fillAmount.ToString(CultureInfo.InvariantCulture) + (image.enabled ? ", shown" : ", hidden"));
            }
        foreach (var key in new[] { "credit", "sound" }.Concat(Modes.Select(mode => "levelComplete_" + mode)))
            Console.WriteLine(key + ": " + PlayerPrefs.GetInt(key));
        Console.WriteLine("mode: " + PlayerPrefs.GetString("mode"));
    }
}
