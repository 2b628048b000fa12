// The example host: plays the engine's part. It registers the scenes, starts at scene 0 as the
// built game does, and runs the player's commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Host
    {
        /// <summary>
        /// Length of one simulated frame, 1/30 s; Wait advances time only in whole steps of this
        /// size.
        /// </summary>
        public const float FrameTime = 1 / 30f;
        /// <summary>
        /// Engine callback names that Call may invoke even when the method is not public.
        /// </summary>
        static readonly string[] messages = { "Awake", "OnEnable", "Start", "Update", "OnMouseDown", "OnApplicationPause", "OnApplicationQuit" };

        /// <summary>Starts the game at scene 0; fresh forgets the saved data first.</summary>
        public static void Start(string dataPath, bool fresh)
        {
            // The engine is cleared first so a restart begins empty. The data path is set before
            // DeleteFile and before any scene object exists, so the deletion and everything the
            // scene builds use the same directory.
            Engine.Reset();
            Application.persistentDataPath = dataPath;
            if (fresh) ES3.DeleteFile();
            // Scenes must be registered before LoadScene, which picks them by index; index 0 is
            // the splash.
            Scenes.Register();
            Engine.LoadScene(0);
        }

        public static void Wait(float seconds)
        {
            // Runs whole frames until the total reaches the target. The 1e-4 margin absorbs float
            // rounding, so Wait(1) runs 30 frames and not 31. A time that is not a multiple rounds
            // up: Wait(0.05) runs 2 frames. Zero or negative runs none.
            for (float time = 0; time < seconds - 1e-4f; time += FrameTime) Engine.Frame(FrameTime);
        }

        /// <summary>The n-th object of that name ("Name" or "Name#n", n from 1), active ones only or all.</summary>
        static GameObject Nth(string spec, bool activeOnly)
        {
            // "Door#2" splits into the name "Door" and n = 2, and a plain "Door" gives n = 1. A
            // non-number after '#' throws FormatException, which Run prints as an error.
            var parts = spec.Split('#');
            int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            // Counting follows Engine.Objects order. With activeOnly, inactive objects are dropped
            // before counting, so the same "Name#2" can pick a different object in Find than in
            // Show.
            var found = Engine.Objects.Where(o => o.name == parts[0] && (!activeOnly || o.activeInHierarchy)).Skip(n - 1).FirstOrDefault();
            return found ?? throw new ArgumentException($"no {(activeOnly ? "active " : "")}object {spec}");
        }

        /// <summary>The n-th active object of that name.</summary>
        public static GameObject Find(string spec) => Nth(spec, true);

        static object Arg(string text, Type type)
        {
            if (text.StartsWith("@"))
            {
                var go = Find(text.Substring(1));
                // The ?? binds tighter than ?:, so the missing-component error is raised only for
                // non-GameObject parameters.
                return type == typeof(GameObject) ? go : go.GetComponent(type) ?? throw new ArgumentException($"{text} has no {type.Name}");
            }
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        }

        /// <summary>An asset (a ScriptableObject) of that name that a component of a live object holds.</summary>
        static ScriptableObject Asset(string name) =>
            Engine.Objects.SelectMany(o => o.GetComponents<Component>())
                .SelectMany(c => c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Select(f => f.GetValue(c)))
                .OfType<ScriptableObject>().FirstOrDefault(a => a.name == name);

        /// <summary>The methods that the editor's menu items on the type's fields run.</summary>
        static bool IsMenuItem(Type type, string method) =>
            type.GetFields().Any(f => f.GetCustomAttribute<ContextMenuItemAttribute>()?.function == method);

        /// <summary>Calls a public method, an engine message or an editor menu item on a component of the object, or on the asset of that name.</summary>
        public static object Call(string spec, string method, params string[] args)
        {
            // An asset with that name takes priority over an object with it. Component order is
            // stable-sorted so that UnityEngine components come last, which means game scripts are
            // tried before built-in components that have a method of the same name.
            var targets = Asset(spec) is ScriptableObject asset ? new UnityEngine.Object[] { asset }
                : Find(spec).GetComponents<Component>().OrderBy(c => c.GetType().Namespace?.StartsWith("UnityEngine") == true).ToArray<UnityEngine.Object>();
            foreach (var component in targets)
                foreach (var m in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var ps = m.GetParameters();
                    // A method qualifies when its name matches and it is public, an engine message
                    // or a menu-item function. The given words must also cover every parameter
                    // that has no default. Candidates are tried in reflection order, and the first
                    // whose words all convert is invoked.
                    if (m.Name != method || (!m.IsPublic && !messages.Contains(method) && !IsMenuItem(component.GetType(), method)) || args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional)) continue;
                    object[] values;
                    // Trailing parameters that were not given take their declared defaults.
                    try { values = ps.Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                    catch (FormatException) { continue; }
                    try { return m.Invoke(component, values); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            // Reached only when no method on any target matched the name and arity with
            // convertible words.
            throw new ArgumentException($"{spec} has no {method} taking {args.Length} argument(s)");
        }

        /// <summary>
        /// Formats a value for the console. Strings are matched before IEnumerable, so they print
        /// quoted instead of being split into characters.
        /// </summary>
        static string Show(object value)
        {
            switch (value)
            {
                case null: return "null";
                // Engine objects whose bool test is false print as "null", like a real null.
                case UnityEngine.Object o: return o ? o.name : "null";
                case string s: return "\"" + s + "\"";
                case IEnumerable list:
                    var items = list.Cast<object>().ToList();
                    // Shows at most 8 items and then the count: a list of 10 prints its first
                    // eight followed by ", … (10)".
                    return "[" + string.Join(", ", items.Take(8).Select(Show)) + (items.Count > 8 ? $", … ({items.Count})" : "") + "]";
            }
            var type = value.GetType();
            // Classes declared outside any namespace print field by field, recursively. Everything
            // else goes through the invariant culture, so decimals use '.'.
            if (type.IsClass && type.Namespace == null)
                return "{" + string.Join(", ", type.GetFields().Select(f => f.Name + " " + Show(f.GetValue(value)))) + "}";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Whether the object is active, and the public fields of its components.</summary>
        public static string Show(string spec)
        {
            // Unlike Find, this also reaches inactive objects, so "#n" counts inactive ones too.
            var go = Nth(spec, false);
            var text = $"{go.name}: {(go.activeInHierarchy ? "active" : "inactive")}, scene {Application.loadedLevel}";
            foreach (var c in go.GetComponents<Component>())
            {
                text += $"\n  {c.GetType().Name}";
                // A Transform gets only its position; the Where filter skips its fields.
                if (c is Transform t) text += $" position {t.position}";
                // Only public instance fields are listed, so non-public serialized state never
                // appears.
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !(c is Transform)))
                    text += $"\n    {f.Name} = {Show(f.GetValue(c))}";
            }
            return text;
        }

        /// <summary>A tap on a button runs what the scene wired to it.</summary>
        public static void Tap(string spec)
        {
            // A non-interactable button ignores the tap without an error.
            var button = Find(spec).GetComponent<UnityEngine.UI.Button>() ?? throw new ArgumentException($"{spec} is no button");
            if (button.interactable) button.onClick.Invoke();
        }

        /// <summary>
        /// Pairs the words into points: "10 20 30 40" gives (10,20) and (30,40). An odd last word
        /// is dropped by the integer division.
        /// </summary>
        static Vector2[] Points(string[] words) =>
            Enumerable.Range(0, words.Length / 2).Select(i => new Vector2(float.Parse(words[2 * i], CultureInfo.InvariantCulture), float.Parse(words[2 * i + 1], CultureInfo.InvariantCulture))).ToArray();

        /// <summary>Runs one command line; false once the game quits.</summary>
        public static bool Run(string line)
        {
            // Empty entries are removed so that runs of spaces add no words. Blank lines and lines
            // starting with "//" do nothing.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("//")) return true;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        // Every object gets the quit message, and false tells the reader loop to
                        // stop.
                        Engine.SendMessageToAll("OnApplicationQuit");
                        return false;
                    // A missing number word throws IndexOutOfRangeException, which the catch below
                    // prints.
                    case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "touch": Input.SetTouches(Points(words.Skip(1).ToArray())); break;
                    case "release": Input.Release(); break;
                    case "drag": (Find(words[1]).GetComponent<UnityEngine.UI.ScrollRect>() ?? throw new ArgumentException($"{words[1]} is no scroll view")).Drag(float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                    case "scroll": Input.mouseScrollDelta = new Vector2(0, float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "show": Console.WriteLine(Show(words[1])); break;
                    case "tap": Tap(words[1]); break;
                    default:
                        // Any other first word names an object or asset, the second names a
                        // method, and the rest are its arguments.
                        if (words.Length < 2) throw new ArgumentException("a command is <object>[#n] <method> [arg …]");
                        var result = Call(words[0], words[1], words.Skip(2).ToArray());
                        // Void methods return null and print nothing.
                        if (result != null) Console.WriteLine("=> " + Show(result));
                        break;
                }
            }
            catch (Exception e)
            {
                // Every failure, from a parse error to the game's own exception, is printed and
                // the session continues.
                Console.WriteLine($"Error: {e.GetType().Name}: {e.Message}");
            }
            // Only quit returns false.
            return true;
        }
    }
}
