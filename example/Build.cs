/*
 * Builds scene objects in code the way the Unity editor would. Obj creates and parents
 * GameObjects, and Add adds a component or reuses an existing one, then runs an optional
 * initializer. Wire assigns fields by reflection, Table reads embedded CSV resources into
 * TextAssets, and ContextMenu invokes [ContextMenu] methods. The scene builders use Obj and Add
 * for structure, Wire for references that may be private, and ContextMenu to run designer-side
 * setup after its inputs are assigned.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the Inspector does for a scene: objects, components, references and the editor's menus.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the new object's local transform at identity relative to the
            // parent rather than preserving a world pose.
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        // The tag is only touched when one is given, so untagged objects keep Unity's default tag.
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, Vector3 position, string tag = null)
    {
        GameObject go = Obj(name, parent, true, tag);
        // Position is set in world space after parenting. With a parent at (100,0,0) and position
        // (10,0,80), the object ends up at (10,0,80), not (110,0,80).
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        // An existing component of type T is returned instead of adding a second one. Calling Add
        // twice gives the same component, and init runs on it again.
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        if (init != null)
        {
            init(component);
        }
        return component;
    }

    public static Text Label(GameObject parent, string name, string text = "", bool active = true)
    {
        return Add<Text>(Obj(name, parent, active), t => t.text = text);
    }

    public static Button Button(GameObject parent, string name, UnityAction click = null, bool active = true)
    {
        Button button = Add<Button>(Obj(name, parent, active));
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    public static AudioClip Clip(string name, float length = 1)
    {
        // The clip carries only a name and a length and holds no sample data.
        return new AudioClip { name = name, length = length };
    }

    public static AudioSource Sound(GameObject go, string clip, bool loop = false)
    {
        // Unlike Add, this always adds a new AudioSource, so one object can end up with several
        // sources.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        source.loop = loop;
        return source;
    }

    /// <summary>Sets a field as the Inspector does, a private [SerializeField] one too.</summary>
    public static void Wire(object target, string field, object value)
    {
        // GetField searches the runtime type. Private fields declared on a base class are not
        // found; GetField then returns null and SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A data table of src/Resources as the TextAsset that the scene holds.</summary>
    public static TextAsset Table(string file)
    {
        // The resource name must match the embedded name exactly and is looked up in the assembly
        // holding GameManager. The TextAsset is named without the extension, so "story.csv"
        // becomes "story".
        using (Stream stream = typeof(GameManager).Assembly.GetManifestResourceStream(file))
        using (StreamReader reader = new StreamReader(stream))
        {
            return new TextAsset(reader.ReadToEnd()) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    /// <summary>Runs a [ContextMenu] item of the first component on the object that has it.</summary>
    public static bool ContextMenu(GameObject go, string item)
    {
        // Components are tried in GetComponents order. For each one, its type and then every base
        // type is scanned separately because DeclaredOnly hides inherited methods.
        foreach (Component c in go.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.GetCustomAttribute<UnityEngine.ContextMenu>()?.menuItem.Trim() == item.Trim());
                if (method != null)
                {
                    // Each parameter receives its declared default, or a boxed int 0 when it has
                    // none. Only the first match runs.
                    method.Invoke(c, method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : 0).ToArray());
                    return true;
                }
            }
        }
        return false;
    }
}
