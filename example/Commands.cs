/*
 * Turns text lines into game input and frames. Open clears the host, registers the scenes, loads
 * one and runs two frames. Run finds a target by name through Find, applies one input change,
 * object edit or query inside a try, then runs one more frame of Step seconds. Set and Show read
 * and write public fields by reflection, and Text prints values, with Unity objects shown by name.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: opens a scene and plays it a frame at a time from typed commands.
/// </summary>
public static class Commands
{
    public const float Step = 1 / 60f;

    /// <summary>
    /// A fresh start in build index scene: built in one frame, awake and started in the next.
    /// </summary>
    public static void Open(int scene)
    {
        Host.Clear();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Host.Frame(Step);
        Host.Frame(Step);
    }

    /// <summary>
    /// NAME is the first live object so named, NAME#2 the second.
    /// </summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        // After # comes a 1-based index, so Box#3 skips two matches and takes the third. No match,
        // or an index past the last match, gives null, and a suffix that is not a number throws
        // from int.Parse.
        return Host.objects.Where(g => g.name == parts[0]).Skip(parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0).FirstOrDefault();
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // show, click and select take the rest of the line, so a name may hold spaces.
        string name = w.Length < 2 ? null : w[0] is "show" or "click" or "select" ? string.Join(' ', w.Skip(1)) : w[1];
        GameObject target = name == null ? null : Find(name);
        try
        {
            switch (w[0])
            {
                case "key": Input.SetKeyDown(Enum.Parse<KeyCode>(w[1])); break;
                case "axis": Input.SetAxis("Horizontal", Number(w[1])); Input.SetAxis("Vertical", Number(w[2])); break;
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); break;
                case "gamepad" when w[1] == "on": Gamepad.all.Add(new Gamepad()); break;
                case "gamepad" when w[1] == "off": Gamepad.all.Clear(); break;
                case "scene": SceneManager.LoadScene(int.Parse(w[1])); break;
                case "wait":
                    // Seconds become whole frames: wait 0.5 runs 0.5 / (1/60) = 30 frames, wait
                    // 0.005 rounds to none, and no extra frame follows.
                    for (int i = 0; i < Math.Round(Number(w[1]) / Step); i++) Host.Frame(Step);
                    return;
                case "show" when w.Length == 1:
                    Console.WriteLine($"cursor {Text(Cursor.current)}, selected {Text(EventSystem.current.currentSelectedGameObject)}");
                    return;
                // The when clause guards all five object commands, so a missing target is reported
                // before any later case uses it.
                case "show" or "click" or "select" or "send" or "set" when !target:
                    Console.WriteLine("no live object named " + name);
                    return;
                case "show": Show(target); return;
                case "click":
                    EventSystem.current.SetSelectedGameObject(null);
                    // The selection is cleared first. OnMouseDown goes only to an object that has
                    // a Collider and has it enabled, because a missing collider gives null, not
                    // true.
                    if (target.GetComponent<Collider>()?.enabled == true) target.SendMessage("OnMouseDown");
                    break;
                case "select": EventSystem.current.SetSelectedGameObject(target); break;
                case "send": target.SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
                // The component is the first whose short type name equals the third word. If none
                // matches, First throws and the catch below reports it.
                case "set": Set(target.GetComponents<Component>().First(c => c.GetType().Name == w[2]), w[3], w[4]); break;
                default: Console.WriteLine("not understood: " + line); return;
            }
        }
        catch (Exception e)
        {
            // Parse errors, unknown key names and lines with too few words all land here, and the
            // frame step below is skipped.
            Console.WriteLine($"not understood: {line} ({e.Message})");
            return;
        }
        Host.Frame(Step);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The inspector: a bool, number or string, or an object by name.
    /// </summary>
    static void Set(Component c, string field, string value)
    {
        FieldInfo f = c.GetType().GetField(field);
        // Fields that are not Unity objects are converted from text, such as true, 3 or 0.5.
        // Object fields take a name given to Find, and a component field gets that object's first
        // component of a fitting type.
        if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
        {
            f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
            return;
        }
        GameObject g = Find(value);
        f.SetValue(c, f.FieldType == typeof(GameObject) ? g : g.GetComponents<Component>().First(f.FieldType.IsInstanceOfType));
    }

    static void Show(GameObject g)
    {
        string children = string.Join(", ", g.transform.Cast<Transform>().Select(t => t.name));
        Console.WriteLine($"{g.name}: {(g.activeSelf ? "active" : "inactive")} at {g.transform.position}, children [{children}]");
        foreach (Component c in g.GetComponents<Component>()) Console.WriteLine($"  {c.GetType().Name} {Fields(c)}");
    }

    static string Fields(object o) => string.Join(", ", o.GetType().GetFields().Select(f => f.Name + " " + Text(f.GetValue(o))));

    /// <summary>
    /// Floats print with at most two decimals, so 1/3 shows as 0.33. Strings are matched before the
    /// class case so they print as plain text, and other class instances print their public fields.
    /// </summary>
    static string Text(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o => o ? o.name : "null",
        string s => s,
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        IList list => "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]",
        _ when v.GetType().IsClass => "{" + Fields(v) + "}",
        _ => v.ToString(),
    };
}
