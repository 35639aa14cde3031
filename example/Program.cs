// Unity's part: loads the menu scene, then reads one command a line from standard input (a file or
// a pipe) and runs a frame after each command that acts, so a scene load takes effect before the
// next command. `#` starts a comment; the end of input or Exit ends the program.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    /// <summary>
    /// Reads until standard input ends or a command returns false. Only format, index and
    /// null-reference errors are reported and skipped, as from "level x" or "level 12"; any other
    /// exception ends the program.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Execute(line)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Console.WriteLine("cannot do '" + line.Trim() + "': " + e.Message);
            }
        }
    }

    internal static void Start()
    {
        // Register must come first, since Load calls the builder at Engine.scenes[index]; the
        // frame after Load sends Start to the menu's behaviours.
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>Runs one command; false once the program ends.</summary>
    internal static bool Execute(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        // The argument keeps its inner spaces: "click Sound On" passes "Sound On" to the button
        // handler.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
                if (SceneManager.GetActiveScene().buildIndex == 0) GameObject.Find("MenuManager").GetComponent<MenuManager>().BtnClicked(rest);
                else if (SceneManager.GetActiveScene().buildIndex == 1) GameManager.instance.OnBtn(rest);
                else Console.WriteLine("this scene has no buttons");
                break;
            case "level":
                int level = int.Parse(words[1]);
                GameObject button = GameManager.instance.lvlBtn[level];
                // The button must be active in the hierarchy, so the mission panel must be open,
                // and also interactable; a number outside 0 to 9 throws from the array lookup.
                if (button.activeInHierarchy && button.GetComponent<Button>().interactable) GameManager.instance.LvlManually(level);
                else Console.WriteLine("level " + level + " is not open");
                break;
            case "stick":
                // Parsed in the invariant culture, so "0.5" works in any locale; when the second
                // value is missing, Horizontal is already set by the time the error is reported.
                CnInputManager.engineAxes["Horizontal"] = float.Parse(words[1], CultureInfo.InvariantCulture);
                CnInputManager.engineAxes["Vertical"] = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "hit":
                GameObject a = Find(words[1]), b = Find(words[2]);
                if (a == null || b == null) Console.WriteLine("no active object " + (a == null ? words[1] : words[2]));
                else Engine.Collide(a, b, float.Parse(words[3], CultureInfo.InvariantCulture));
                break;
            case "internet":
                // Only "off" cuts the network; any other word restores LAN reachability.
                Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "wait":
                // Runs round(seconds / 0.02) frames: "wait 1" runs 50, and "wait 0.01" runs none,
                // as 0.5 rounds to even; no extra frame follows.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return !Application.engineQuit;
            case "show":
                Show(rest);
                return true;
            case "Exit":
                return false;
            default:
                Console.WriteLine("unknown command: " + line.Trim());
                return true;
        }
        // One frame follows each acting command, so a scene load that the command asked for is
        // done before the next command looks at the scene.
        Engine.Frame();
        return !Application.engineQuit;
    }

    /// <summary>An active object by name, or "root/child": that child of the first active object of that name that has it.</summary>
    internal static GameObject Find(string path)
    {
        // Only two segments count: "a/b/c" looks for b under a. The root may be any active object,
        // and the child is returned without a check that it is active.
        string[] names = path.Split('/');
        if (names.Length == 1) return GameObject.Find(path);
        var root = Engine.Active().FirstOrDefault(o => o.name == names[0] && o.transform.Find(names[1]) != null);
        return root?.transform.Find(names[1]).gameObject;
    }

    static void Show(string name)
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Format(Time.timeScale) + ", volume " + Format(AudioListener.volume));
        Console.WriteLine("prefs: " + Format(PlayerPrefs.engineValues));
        Console.WriteLine("ignored layers: " + string.Join(" ", Physics2D.engineIgnored.Select(p => p.Item1 + "-" + p.Item2)));
        Console.WriteLine("scores: " + Format(Social.engineScores));
        Console.WriteLine("ads shown: " + Format(Advertisement.engineShown));
        Console.WriteLine("sounds played: " + Format(AudioSource.enginePlayed));
        if (name == "")
        {
            foreach (var root in Engine.Active().Where(o => o.transform.parent == null).ToList()) Show(root, "");
            return;
        }
        GameObject found = Find(name);
        if (found == null) Console.WriteLine("no active object " + name);
        else Show(found, "");
    }

    static void Show(GameObject o, string indent)
    {
        Console.WriteLine(indent + o.name + " [" + o.tag + "] at " + (Vector2)o.transform.position + ", rotation " + Format(o.transform.rotation.eulerAngles.z));
        // Skip(1) leaves out the Transform, which the GameObject constructor adds first.
        foreach (var c in o.components.Skip(1))
        {
            string values = c is Behaviour b && !b.enabled ? " disabled" : "";
            // Climbs from the script's own type up to just below MonoBehaviour, Behaviour or
            // Component; DeclaredOnly keeps each member from printing again for its subclasses.
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                const BindingFlags members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach (var f in t.GetFields(members)) values += " " + f.Name + "=" + Format(f.GetValue(c));
                foreach (var p in t.GetProperties(members)) values += " " + p.Name + "=" + Format(p.GetValue(c));
            }
            Console.WriteLine(indent + "  " + c.GetType().Name + ":" + values);
        }
        foreach (Transform child in o.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, indent + "  ");
    }

    /// <summary>
    /// Strings and dictionaries are enumerable too, so their cases must come before the list case;
    /// a destroyed object prints "null" through the engine's ==. Floats print up to two decimals:
    /// 2f as "2", 0.333f as "0.33".
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Object o => o == null ? "null" : o.name,
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        string s => "\"" + s + "\"",
        IDictionary d => string.Join(" ", d.Keys.Cast<object>().Select(k => k + "=" + Format(d[k]))),
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => value.ToString()
    };
}
