// The start: a console host doing the engine's part. It loads the scenes built in Scenes.cs, runs frames of
// 1/60 s, takes one command a line from standard input and prints what a player would see and hear.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed once at start and again for any unknown command word.
    /// </summary>
    public const string Help = "commands: load <Scene> | hold <Key> [frames] | release <Key> | wait <frames> | "
        + "click <Component> <method> [argument] | set <Component> <field> <value> | stage <number, -1 for endless> | show";

    public static void Main()
    {
        Scenes.Register();
        // Prefs are read from a file beside the executable, so wallet, VIP and progress carry over
        // between sessions.
        PlayerPrefs.Load(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
        Console.WriteLine(Help);
        string line;
        // The quit flag is checked before each read, so a command that makes the game quit ends
        // the session without reading further input.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of
            // blanks; blank lines and lines starting with # are skipped without echo.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // A failing command only prints its message and the loop goes on. InnerException is
            // preferred because MethodInfo.Invoke wraps what the called method throws, so this
            // shows the game's own message.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        if (Engine.quitRequested) Console.WriteLine("the game quit");
    }

    public static void Run(params string[] words)
    {
        // The last word is the frame count when there are two or more words and it parses: "hold
        // Space 30" gives 30, "wait" or "wait x" gives 1. Other commands ignore it.
        int count = words.Length > 1 && int.TryParse(words.Last(), out int n) ? n : 1;
        switch (words[0])
        {
            case "load": Engine.Load(words[1]); break;
            case "hold":
                var key = Enum.Parse<KeyCode>(words[1], true);
                Engine.Hold(key);
                // Without a frame count the key stays held until "release". With any third word it
                // is held for count frames and then released, so "hold Space abc" lasts one frame.
                if (words.Length > 2)
                {
                    Frames(count);
                    Engine.Release(key);
                }
                break;
            case "release": Engine.Release(Enum.Parse<KeyCode>(words[1], true)); break;
            case "wait": Frames(count); break;
            case "click": Click(words[1], words[2], words.Skip(3).ToArray()); break;
            case "set": Set(words[1], words[2], words[3]); break;
            // Any value below 0 means the endless run, as Config.isCampaignMode tests
            // campaignStage >= 0.
            case "stage": Config.campaignStage = int.Parse(words[1]); break;
            case "show": Show(); break;
            default: Console.WriteLine(Help); break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Frame();
    }

    static Component Find(string type)
    {
        // Matches the runtime type's simple name exactly, case included, and takes the first
        // component returned. Objects made inactive by Hidden are not returned.
        return Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == type)
            ?? throw new ArgumentException("nothing active of type " + type);
    }

    static object Value(Type type, string text)
    {
        // Enums parse by name, ignoring case. Other types go through Convert.ChangeType with the
        // invariant culture, so "0.5" reads the same on every machine. Types it cannot convert
        // throw, and the loop reports the error.
        return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // As a UI button would: a public method of an active component, with its argument where it takes one.
    public static void Click(string type, string method, params string[] args)
    {
        Component c = Find(type);
        // Overloads are told apart only by name and parameter count, and only public methods are
        // searched. Each argument is converted to its parameter's type, and a static method is
        // invoked without a target.
        MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
            ?? throw new ArgumentException(type + " has no " + method + " taking " + args.Length + " argument(s)");
        m.Invoke(m.IsStatic ? null : c, m.GetParameters().Select((p, i) => Value(p.ParameterType, args[i])).ToArray());
    }

    static void Set(string type, string member, string text)
    {
        Component c = Find(type);
        // Only public fields are found, not properties.
        FieldInfo f = c.GetType().GetField(member) ?? throw new ArgumentException(type + " has no field " + member);
        f.SetValue(c, Value(f.FieldType, text));
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneName + "  time " + Time.time.ToString("F2") + " s  timeScale " + Time.timeScale);
        if (Player.instance != null)
        {
            Player p = Player.instance;
            var hit = p.controller.collisions;
            // Facing comes from the sign of the sprite's x scale: positive is right, zero or
            // negative is left.
            Console.WriteLine("player at " + p.transform.position + (hit.below ? " on the ground" : " in the air")
                + (hit.left || hit.right ? " against a wall" : "") + ", facing " + (p.playerSpriteObject.localScale.x > 0 ? "right" : "left")
                + (p.isGodMode() ? ", god mode" : "") + "; animations: " + string.Join(" ", p.GetComponent<Animator>().triggers.TakeLast(4)));
        }
        if (GameManager.instance != null)
            Console.WriteLine("game " + GameManager.instance.getGameState() + ", boss index " + GameManager.instance.getBossIndex()
                + (Config.isCampaignMode() ? ", campaign stage " + Config.campaignStage : ", endless"));
        // Instantiated copies carry the "(Clone)" suffix, so this lists spawned enemies, shots and
        // effects but not objects built with the scene.
        var clones = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name.EndsWith("(Clone)"));
        Print("objects", clones.Select(t => t.gameObject.name.Replace("(Clone)", "") + "@" + t.position));
        // Only names with a UI suffix are kept. Inactive objects are not returned, so a hidden
        // panel drops out of the list until it is shown.
        Print("shown", Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name)
            .Where(n => new[] { "Panel", "Tab", "Button", "Notice", "Bar" }.Any(n.EndsWith)));
        Print("texts", Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.text != "").Select(t => t.gameObject.name + ": " + t.text));
        // Only when a MissionManager is active: in the Title scene that means while the mission
        // panel is open. A null mission prints "all done".
        if (Object.FindObjectOfType<MissionManager>() != null)
            Print("missions", new[] { MissionManager.getJumpMission(), MissionManager.getBossMission(), MissionManager.getKillMission(), MissionManager.getRunNoKillMission() }
                .Select((m, i) => new[] { "jump", "boss", "kill", "run without kill" }[i] + " " + (m == null ? "all done" : m.progressString + (m.isReady ? " claimable" : ""))));
        // In the Stage scene the only Image built is the world background.
        var image = Object.FindObjectOfType<UnityEngine.UI.Image>();
        if (image != null) Console.WriteLine("background: " + (image.sprite == null ? "none" : image.sprite.name));
        if (AdmobAds.instance != null) Console.WriteLine("banner: " + AdmobAds.instance.banner);
        Console.WriteLine("wallet: " + Config.getCoin() + " coins, VIP " + Config.getVIP() + ", coin x" + Config.getCoinMultiple());
        Print("looping", Object.FindObjectsOfType<AudioSource>().Where(a => a.loop && a.isPlaying).Select(a => a.clip.name));
        Print("sounds", AudioSource.log);
        // The log is emptied after each printing, so every "show" lists only sounds played since
        // the previous one.
        AudioSource.log.Clear();
    }

    static void Print(string title, System.Collections.Generic.IEnumerable<string> items)
    {
        // An empty list prints as "-". The items are enumerated twice, once by Any and once by
        // Join.
        Console.WriteLine(title + ": " + (items.Any() ? string.Join(", ", items) : "-"));
    }
}
