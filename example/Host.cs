/*
 * Runs scenes from a line-based script. The constructor resets Engine, sets the data path, the
 * debug flag and the optional bundle id, and registers the menu and game scene builders by name.
 * RunAll feeds lines to Run until input ends or quit. Run strips '#' comments and splits out the
 * verb. It passes the rest to Command and prints any failure except out-of-memory as "! line:
 * message" instead of stopping. Most commands act on an object found by path and then advance one
 * frame. Show and Inspect print the screen and component state.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Unity's part: the settings, the scenes, the frame loop and the player's input, one command a line.
/// </summary>
public class Host
{
    public bool Quit { get; private set; }

    public Host(string dataDir, bool development, string bundle)
    {
        // The reset comes before the settings and registrations so that they apply to a fresh
        // engine.
        Engine.Reset();
        Application.persistentDataPath = dataDir;
        Debug.isDebugBuild = development;
        if (bundle != null)
        {
            Application.bundleIdentifier = bundle;
        }
        Engine.RegisterScene("menu", MenuScene.Build);
        Engine.RegisterScene("game", GameScene.Build);
    }

    public void RunAll(TextReader input)
    {
        string line;
        while (!Quit && (line = input.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public void Run(string line)
    {
        // Everything after the first '#' is dropped, so "click Canvas/Menu # back" runs "click
        // Canvas/Menu". A '#' inside typed text is lost as well.
        line = line.Split('#')[0].Trim();
        if (line.Length == 0)
        {
            return;
        }
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest keeps the original spacing after the verb, which lets type and menu recover text
        // with spaces by cutting off the path.
        string rest = line.Substring(words[0].Length).Trim();
        try
        {
            Command(words[0], words.Skip(1).ToArray(), rest);
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // Missing arguments surface here too, as index errors, and the script then continues
            // with the next line.
            Engine.Print("! " + line + ": " + e.Message);
        }
    }

    static GameObject At(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return go;
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same on every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    void Command(string verb, string[] args, string rest)
    {
        switch (verb)
        {
            case "load":
                Engine.LoadScene(args[0]);
                break;
            case "frames":
                Engine.Frames(int.Parse(args[0]));
                break;
            case "click":
                Button button = At(args[0]).GetComponent<Button>();
                // A hidden or non-interactable button is reported rather than thrown. An object
                // without a Button fails with a null reference that Run reports.
                if (!button.gameObject.activeInHierarchy || !button.interactable)
                {
                    Engine.Print("click refused: " + args[0] + (button.interactable ? " is inactive" : " is not interactable"));
                    return;
                }
                button.onClick.Invoke();
                Engine.Frame();
                break;
            case "down":
                // Every pointer handler on the object receives a fresh, empty PointerEventData.
                foreach (IPointerDownHandler h in At(args[0]).GetComponents<IPointerDownHandler>())
                {
                    h.OnPointerDown(new PointerEventData());
                }
                Engine.Frame();
                break;
            case "up":
                foreach (IPointerUpHandler h in At(args[0]).GetComponents<IPointerUpHandler>())
                {
                    h.OnPointerUp(new PointerEventData());
                }
                Engine.Frame();
                break;
            case "key":
            case "hold":
                // "key Space" presses for one frame. "hold Space 30" presses for 30 and runs 30
                // frames.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), verb == "key" ? 1 : int.Parse(args[1]));
                Engine.Frames(verb == "key" ? 1 : int.Parse(args[1]));
                break;
            case "axis":
                // Setting an axis does not advance a frame.
                CrossPlatformInputManager.SetAxis(args[0], Number(args[1]));
                break;
            case "type":
                // The text is everything after the path with inner spacing kept, so "type
                // Canvas/Debug/Mission a  b" sets "a  b".
                At(args[0]).GetComponent<InputField>().text = rest.Substring(args[0].Length).Trim();
                break;
            case "set":
                Set(At(args[0]), args[1]);
                Engine.Frame();
                break;
            case "enter":
            case "stay":
            case "exit":
                // The verb becomes the message name, so "enter" gives "OnTriggerEnter". The
                // objects are passed in argument order.
                Engine.Trigger("OnTrigger" + char.ToUpper(verb[0]) + verb.Substring(1), At(args[0]), At(args[1]));
                Engine.Frame();
                break;
            case "hit":
                Engine.Collide(At(args[0]), At(args[1]), Number(args[2]));
                Engine.Frame();
                break;
            case "menu":
                // The item text may contain spaces; ContextMenu trims both sides before comparing.
                if (!Build.ContextMenu(At(args[0]), rest.Substring(args[0].Length)))
                {
                    Engine.Print("no context menu item " + rest.Substring(args[0].Length).Trim());
                }
                break;
            case "show":
                Show();
                break;
            case "inspect":
                Inspect(At(args[0]));
                break;
            case "quit":
                Engine.Quit();
                Quit = true;
                break;
            default:
                throw new ArgumentException("unknown command " + verb);
        }
    }

    static void Set(GameObject go, string value)
    {
        // Slider is checked first, then Scrollbar, and anything else is treated as a Toggle. A
        // toggle turns on only for exactly "1" or "true", so "True" turns it off.
        if (go.GetComponent<Slider>() != null)
        {
            go.GetComponent<Slider>().value = Number(value);
        }
        else if (go.GetComponent<Scrollbar>() != null)
        {
            go.GetComponent<Scrollbar>().value = Number(value);
        }
        else
        {
            go.GetComponent<Toggle>().isOn = value == "1" || value == "true";
        }
    }

    /// <summary>The screen: active texts, buttons and sliders.</summary>
    public static void Show()
    {
        // One object may print several lines, one for each kind of control it holds. Scrollbars
        // and toggles are not listed.
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string path = Engine.PathOf(go);
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                // Newlines are escaped so that each text stays on one output line.
                Engine.Print(path + ": \"" + text.text.Replace("\n", "\\n") + "\"");
            }
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null)
            {
                Engine.Print(path + ": \"" + mesh.text + "\" (3D)");
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                Engine.Print(path + ": [button" + (button.interactable ? "" : ", locked") + "]");
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // Slider values print with two decimals, so 0.5 prints as "0.50".
                Engine.Print(path + ": slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>Each component with its public and serialized fields.</summary>
    public static void Inspect(GameObject go)
    {
        Engine.Print(Engine.PathOf(go) + (go.activeInHierarchy ? "" : " (inactive)") + " tag " + go.tag
            + " at " + go.transform.position + " rotation " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Engine.Print("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
            // Fields are printed for each type level from the component's own type up to, but not
            // including, Component, because DeclaredOnly shows each level's fields once.
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Non-public fields are listed only when marked [SerializeField], matching
                    // what the Inspector shows.
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                    {
                        Engine.Print("    " + f.Name + " = " + Describe(f.GetValue(c)));
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && t.Assembly == typeof(Engine).Assembly))
                {
                    Engine.Print("    " + p.Name + " = " + Describe(p.GetValue(c)));
                }
            }
        }
    }

    static string Describe(object value)
    {
        if (value is UnityEngine.Object o)
        {
            // Unity's bool conversion makes destroyed objects print as "null" too.
            return o ? o.name : "null";
        }
        // This check runs before the IEnumerable case; otherwise a string would print as a list of
        // its characters.
        if (value is string || value == null)
        {
            return value == null ? "null" : "\"" + value + "\"";
        }
        if (value is IEnumerable list)
        {
            // Collections are described recursively, so the list {120, 180} prints as "[120,
            // 180]".
            return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
