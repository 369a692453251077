/*
 * Turns one text command into calls on the running scene and returns the text to print. Run splits
 * the line into words and dispatches on the first word. wait advances fixed 1/30 s frames itself,
 * and list and show read the scene and return at once. drag and a Type.Method call act on the
 * scene, then let Engine.RunUntilIdle play out what they started. Target and FindType turn a Type
 * or Type#n word into a live component, Call picks a method by reflection and converts the string
 * arguments, and Format renders values as text. Any exception becomes an "error: " reply instead
 * of ending the input loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// A player's input, one command a line (see the README):
///   Type[#n].Method [args...]   a click, press or message to the n-th active component
///   drag Type[#n] dx dy          NGUI's drag and drop
///   wait seconds                 run game time
///   list Type                    each active instance
///   show Type[#n]                that component's screen
/// After each command frames run until nothing is pending, or 30 s of game time.
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        // Splitting on a null separator array splits on any whitespace and drops empty entries, so
        // "  UILabel#1.OnClick  " gives the single word "UILabel#1.OnClick".
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line, or one starting with //, gives empty output and runs no frames.
        if (words.Length == 0 || words[0].StartsWith("//"))
        {
            return "";
        }
        try
        {
            string result;
            switch (words[0])
            {
                case "wait":
                    // If the seconds argument is missing, this throws an index exception, which
                    // the catch below returns as error text.
                    float end = Time.time + Float(words[1]);
                    // The 1e-4 slack absorbs float drift in the summed frame times. For "wait 1",
                    // thirty 1/30 s steps can land just under the target, and without the slack a
                    // thirty-first frame would run.
                    while (Time.time < end - 1e-4f)
                    {
                        Engine.Frame(1f / 30f);
                    }
                    // wait returns here and never reaches RunUntilIdle, so only the frames it
                    // counted have run.
                    return "";
                case "list":
                    // list and show return before RunUntilIdle, so they run no frames.
                    return List(words[1]);
                case "show":
                    return Show(Target(words[1]));
                case "drag":
                    result = Drag(Target(words[1]), Float(words[2]), Float(words[3]));
                    break;
                default:
                    result = Call(words[0], words.Skip(1).ToArray());
                    break;
            }
            // result was taken before these frames run, so it shows the state right after the
            // call, not after the coroutines, tweens and destructions the call started.
            Engine.RunUntilIdle();
            return result;
        }
        catch (Exception e)
        {
            // An exception thrown inside a reflected call arrives wrapped in
            // TargetInvocationException. Unwrapping it reports the game's own exception type,
            // message and stack.
            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            return "error: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace;
        }
    }

    private static float Float(string s)
    {
        // Invariant culture makes "0.5" parse the same way whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static Type FindType(string name)
    {
        // The game's assembly is asked first, by exact name. Failing that, the first type in the
        // assembly holding GameObject whose simple name matches is used.
        Type type = typeof(GlobalDic).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
        if (type == null)
        {
            throw new ArgumentException("no such type " + name);
        }
        return type;
    }

    /// <summary>Type or Type#n: the n-th active component of that type, the first by default.</summary>
    public static Component Target(string spec)
    {
        string[] parts = spec.Split('#');
        // n counts from 0, so "UILabel#2" is the third active UILabel; with no # the first is
        // taken.
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        // ToArray fixes the order that Engine.ActiveComponents yields, so the index refers to a
        // stable list.
        Component[] found = Engine.ActiveComponents(FindType(parts[0])).ToArray();
        if (index >= found.Length)
        {
            throw new ArgumentException("no active " + spec + " (" + found.Length + " active)");
        }
        return found[index];
    }

    private static string Call(string spec, string[] args)
    {
        // The last dot separates type from method, so in "Type#1.Method" the "#1" stays with the
        // type. A word with no dot makes Substring throw, and that comes back as error text.
        int dot = spec.LastIndexOf('.');
        Component target = Target(spec.Substring(0, dot));
        string methodName = spec.Substring(dot + 1);
        MethodInfo method = null;
        // Walks from the component's own type up through its base types, searching only each
        // level's declared methods, so the most derived declaration wins. A method fits when it
        // has no more required parameters than there are arguments and at least as many parameters
        // in total. Example: Init(int a, int b = 0) fits one or two arguments.
        for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
        {
            method = t.GetMethods(Engine.All | BindingFlags.DeclaredOnly)
                .Where(m => m.Name == methodName && m.GetParameters().Count(p => !p.HasDefaultValue) <= args.Length && m.GetParameters().Length >= args.Length)
                .FirstOrDefault();
        }
        if (method == null)
        {
            throw new ArgumentException("no method " + methodName + " with " + args.Length + " arguments on " + target.GetType().Name);
        }
        ParameterInfo[] ps = method.GetParameters();
        // Each given argument is converted to its parameter's type, and parameters past the last
        // argument take their declared default values.
        object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(target, values);
        // A method returning IEnumerator is started as a coroutine on the target, so the
        // RunUntilIdle in Run steps it forward.
        if (result is IEnumerator routine)
        {
            ((MonoBehaviour)target).StartCoroutine(routine);
            return "";
        }
        // A void method gives empty output; any other return value is formatted, with null printed
        // as "null".
        return method.ReturnType == typeof(void) ? "" : Format(result);
    }

    private static object Convert(string s, Type type)
    {
        // Strings pass through unchanged, enums parse by member name, and bool accepts "true" or
        // "false" in any letter case. Anything else goes through ChangeType with invariant
        // culture, so "3" becomes 3 for an int parameter, and a type it cannot convert to throws.
        if (type == typeof(string))
        {
            return s;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, s);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(s);
        }
        return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    private static string Drag(Component item, float dx, float dy)
    {
        // Both NGUI drag messages are looked up by reflection. If a type lacks either one, this
        // returns null and the Invoke below fails, which is reported as error text.
        MethodInfo start = FindMethod(item.GetType(), "OnDragDropStart");
        MethodInfo release = FindMethod(item.GetType(), "OnDragDropRelease");
        start.Invoke(item, null);
        // Between the two calls the item's local position is shifted by dx, dy. The release call
        // receives null for its single argument.
        item.transform.localPosition += new Vector3(dx, dy, 0f);
        release.Invoke(item, new object[] { null });
        return "";
    }

    private static MethodInfo FindMethod(Type type, string name)
    {
        return type.GetMethod(name, Engine.All);
    }

    private static string List(string typeName)
    {
        StringBuilder sb = new StringBuilder();
        int i = 0;
        foreach (Component c in Engine.ActiveComponents(FindType(typeName)))
        {
            // Each line starts with the same #n index that Target accepts, so a listed entry can
            // be named back as Type#n.
            sb.AppendLine("#" + i++ + " " + c.name + " " + c.transform.position);
        }
        // TrimEnd drops the last newline; when there is no active instance the reply is empty.
        return sb.ToString().TrimEnd();
    }

    /// <summary>Each inspector field with what it shows, then the widgets below the object.</summary>
    public static string Show(Component target)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(target.GetType().Name + " on " + target.name + (target.gameObject.activeInHierarchy ? "" : " (hidden)"));
        HashSet<Component> shown = new HashSet<Component>();
        // The field walk stops at MonoBehaviour, which leaves only the script's own inspector
        // fields. Components those fields reference are recorded so that Widgets does not print
        // them a second time.
        foreach (FieldInfo f in Engine.SerializedFields(target.GetType(), typeof(MonoBehaviour)))
        {
            object value = f.GetValue(target);
            if (value is Component c)
            {
                shown.Add(c);
            }
            sb.AppendLine("  " + f.Name + ": " + Format(value));
        }
        Widgets(target.transform, "", shown, sb);
        return sb.ToString().TrimEnd();
    }

    private static void Widgets(Transform parent, string path, HashSet<Component> shown, StringBuilder sb)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            string childPath = path + child.name;
            foreach (Component c in child.gameObject.GetComponents())
            {
                // Only UIWidget and UISlider components are printed, and each only once:
                // HashSet.Add returns false for one already shown by a field or by an earlier
                // branch.
                if ((c is UIWidget || c is UISlider) && shown.Add(c))
                {
                    sb.AppendLine("  " + childPath + ": " + Format(c));
                }
            }
            // The walk is depth first, with paths growing as "Panel/Label".
            Widgets(child, childPath + "/", shown, sb);
        }
    }

    public static string Format(object value)
    {
        switch (value)
        {
            // Order matters here. UILabel, UISprite and UISlider are also Components, so they must
            // be matched before the general Component case.
            case null:
                return "null";
            case UILabel label:
                return "\"" + label.text + "\"" + Hidden(label);
            case UISprite sprite:
                return "sprite " + sprite.spriteName + Hidden(sprite);
            case UISlider slider:
                return "value " + slider.value.ToString(CultureInfo.InvariantCulture) + Hidden(slider);
            case GameObject go:
                // case null has already taken a true null reference. This test therefore only
                // catches an object that compares equal to null while still being a reference,
                // which is printed as destroyed; the same holds for the Component case below.
                return go == null ? "destroyed" : go.activeInHierarchy ? "active" : "inactive";
            case Component c:
                return c == null ? "destroyed" : c.name + Hidden(c);
            case string s:
                return "\"" + s + "\"";
            case IList list:
                // Lists are formatted element by element through this same method, so a list
                // holding 0.5 and 2 prints "[0.5, 2]".
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            case float f:
                return f.ToString(CultureInfo.InvariantCulture);
            default:
                return value.ToString();
        }
    }

    private static string Hidden(Component c)
    {
        return c.gameObject.activeInHierarchy ? "" : " (hidden)";
    }
}
