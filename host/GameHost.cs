// The start in one process: plays Unity's part (scenes, player loop, input, quit) for the game; used by
// Program and by the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game one command at a time: Start builds a fresh run, Execute turns text commands
/// into engine frames, clicks and key states, Show renders the current screen as text, and Quit
/// sends the app-leaving messages once.
/// </summary>
public class GameHost
{
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 s; click, key and show each advance the
    /// engine by at least this step.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Set only by Quit and cleared by Start; Quitted below is also true when the game itself asked
    /// to quit, while this flag stays false until Quit runs.
    /// </summary>
    bool mQuitted;

    /// <summary>
    /// True after quit, or once the game asked to quit (Application.Quit).
    /// </summary>
    public bool Quitted => mQuitted || StandIn.Engine.QuitRequested;

    public string SceneName => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Starts the game from a clean state with its PlayerPrefs in dataDir, opening scene first as
    /// Unity's editor would.
    /// </summary>
    public void Start(string dataDir, bool deviceTime, string scene = "StartScene")
    {
        // Resolved against the current directory now, so the PlayerPrefs location stays fixed for
        // the whole run.
        dataDir = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(dataDir);
        mQuitted = false;
        // Registrations are cleared before SceneBuilders.RegisterAll below, so a second Start in
        // the same process registers its scenes and views afresh.
        StandIn.Engine.ClearRegistrations();
        StandIn.Engine.Reset(dataDir);
        StaticState.Reset();
        // The NTP check runs unless device time was asked for: deviceTime true turns it off.
        Config.NTP_CHECK_ENBALE = !deviceTime;
        SceneBuilders.RegisterAll();
        // Initializers marked AfterSceneLoad are held back until the opening scene is loaded;
        // every other load type runs before LoadScene, keeping Unity's order of the two groups.
        List<MethodInfo> afterLoad = new List<MethodInfo>();
        foreach (MethodInfo method in RuntimeInitializeMethods())
        {
            if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == RuntimeInitializeLoadType.AfterSceneLoad)
            {
                afterLoad.Add(method);
            }
            else
            {
                RunInitializer(method);
            }
        }
        StandIn.Engine.LoadScene(scene);
        foreach (MethodInfo method in afterLoad)
        {
            RunInitializer(method);
        }
    }

    /// <summary>
    /// Initializers are static and take no arguments; an exception thrown inside one is unwrapped
    /// and logged, so the remaining initializers still run, while errors of the reflection call
    /// itself propagate to Start.
    /// </summary>
    static void RunInitializer(MethodInfo method)
    {
        try
        {
            method.Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    /// <summary>
    /// Scans every type in the game's assembly, found through StartScene; DeclaredOnly keeps a
    /// static method from being listed again under a derived type.
    /// </summary>
    static IEnumerable<MethodInfo> RuntimeInitializeMethods()
    {
        return typeof(StartScene).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null);
    }

    /// <summary>
    /// Runs one command line (wait, click, key, show, quit) and returns what it prints.
    /// </summary>
    public string Execute(string commandLine)
    {
        // Splits on whitespace into at most three words, so the third keeps its inner spaces:
        // "click Shop.Buy red hen" gives "click", "Shop.Buy" and "red hen". A null line counts as
        // empty.
        string[] words = (commandLine ?? "").Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank and "#" lines are checked before the quit test, so a script's comment lines never
        // produce errors, even after quitting.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        if (Quitted)
        {
            return "error: the game has quit\n";
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    // wait prints nothing; a missing or malformed number throws and comes back
                    // through the catch below as an error line.
                    StandIn.Engine.Run(ParseFloat(Argument(words, 1)));
                    return "";
                case "click":
                    return Click(Argument(words, 1), words.Length > 2 ? words[2] : null);
                case "key":
                    return Key(Argument(words, 1), words.Length > 2 ? words[2] : null);
                case "show":
                    // The screen is read before the frame runs, so it shows the state left by the
                    // previous command.
                    string screen = Show();
                    StandIn.Engine.Frame(FrameTime);
                    return screen;
                case "quit":
                    Quit();
                    return "";
                default:
                    return "error: unknown command " + words[0] + "\n";
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return "error: " + e.GetType().Name + ": " + e.Message + "\n";
        }
    }

    /// <summary>
    /// The message reaches the output through Execute's catch, e.g. "error: ArgumentException: wait
    /// needs an argument".
    /// </summary>
    static string Argument(string[] words, int index)
    {
        if (words.Length <= index)
        {
            throw new ArgumentException(words[0] + " needs an argument");
        }
        return words[index];
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under every system locale; bad text throws a
    /// FormatException, reported by Execute.
    /// </summary>
    static float ParseFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Type[.N].Method [arg]: calls Method on the N-th active instance of Type, then runs one frame.
    /// </summary>
    string Click(string target, string argument)
    {
        // "Shop.Buy" selects the first active Shop (index 0); "Shop.2.Buy" selects the third. A
        // non-numeric middle part makes int.Parse throw, reported by Execute.
        string[] parts = target.Split('.');
        if (parts.Length < 2 || parts.Length > 3)
        {
            return "error: click needs Type[.N].Method\n";
        }
        int index = parts.Length == 3 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
        string methodName = parts[parts.Length - 1];
        // Matching is by simple type name against the component's class and its base classes, in
        // the hierarchy order ActiveComponents yields.
        List<Component> found = ActiveComponents().Where(c => IsOfType(c.GetType(), parts[0])).ToList();
        if (found.Count <= index)
        {
            return "error: no active " + parts[0] + (index > 0 ? " #" + index : "") + "\n";
        }
        Component component = found[index];
        // A name also matches an explicit interface implementation, whose name ends in "." plus
        // the method name. Candidates are ordered by how far their parameter count is from the
        // argument count (0 or 1); OrderBy is stable, so ties keep reflection's order. With
        // argument "3", Buy() scores 1 and Buy(int) scores 0, so Buy(int) is called.
        List<MethodInfo> methods = component.GetType()
            .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == methodName || m.Name.EndsWith("." + methodName))
            .OrderBy(m => Math.Abs(m.GetParameters().Length - (argument == null ? 0 : 1)))
            .ToList();
        if (methods.Count == 0)
        {
            return "error: " + component.GetType().Name + " has no method " + methodName + "\n";
        }
        MethodInfo method = methods[0];
        // Conversion failures throw here, before the call, and reach Execute's catch without a
        // frame being run.
        object[] values = Arguments(method, argument);
        string result = "";
        // A failure inside the game method is reported as text, and the frame below still runs.
        try
        {
            method.Invoke(component, values);
        }
        catch (TargetInvocationException e)
        {
            result = "error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n";
        }
        // One frame after the call lets the game's own updates react before the next command.
        StandIn.Engine.Frame(FrameTime);
        return result;
    }

    /// <summary>
    /// Walks the base chain and stops before MonoBehaviour, so for a behaviour only its own classes
    /// can match; other components are checked all the way up to object.
    /// </summary>
    static bool IsOfType(Type type, string name)
    {
        for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            if (type.Name == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The single text argument goes to the first parameter that can take it; a parameter of
    /// PointerEventData or a type it derives from receives pointer data built from the argument
    /// instead. Later parameters fall back to their defaults, and one without a default throws.
    /// Example: Drag(PointerEventData e, int n = 1) with "120,40" gets a pointer at (120,40) and n
    /// = 1. An argument given to a method with no parameters is ignored.
    /// </summary>
    static object[] Arguments(MethodInfo method, string argument)
    {
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (type.IsAssignableFrom(typeof(PointerEventData)))
            {
                values[i] = PointerData(argument);
                argument = null;
            }
            else if (argument != null)
            {
                values[i] = Convert(argument, type);
                argument = null;
            }
            else if (parameters[i].HasDefaultValue)
            {
                values[i] = parameters[i].DefaultValue;
            }
            else
            {
                throw new ArgumentException(method.Name + " needs a " + type.Name + " argument");
            }
        }
        return values;
    }

    static PointerEventData PointerData(string argument)
    {
        // The pointer is tied to EventSystem.current, which is null when the scene has no
        // EventSystem.
        PointerEventData data = new PointerEventData(EventSystem.current);
        if (argument != null)
        {
            // Expects "x,y" in invariant form; text without a comma throws an index error,
            // reported by Execute.
            string[] xy = argument.Split(',');
            data.position = new Vector2(ParseFloat(xy[0]), ParseFloat(xy[1]));
        }
        return data;
    }

    /// <summary>
    /// Enum names parse without regard to case, booleans accept "true" or "false", and anything
    /// else goes through ChangeType, e.g. "2.5" to float.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(string) || type == typeof(object))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text, true);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// key KeyCode [S]: holds the key for S seconds (one frame by default), releases it, one frame.
    /// </summary>
    string Key(string keyName, string seconds)
    {
        // Key names ignore case, so "space" and "Space" both give KeyCode.Space; an unknown name
        // throws, reported by Execute.
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), keyName, true);
        StandIn.Engine.SetKey(key, true);
        // Without a duration the key is down for exactly one frame; the release is then seen in a
        // frame of its own, so "key Space" runs two frames.
        if (seconds == null)
        {
            StandIn.Engine.Frame(FrameTime);
        }
        else
        {
            StandIn.Engine.Run(ParseFloat(seconds));
        }
        StandIn.Engine.SetKey(key, false);
        StandIn.Engine.Frame(FrameTime);
        return "";
    }

    /// <summary>
    /// The screen: scene name, open dialogs top first (DialogManager keeps them as children of its
    /// object, the last on top), then the texts of active Text components in hierarchy order.
    /// </summary>
    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.Append("scene: ").Append(SceneName).Append('\n');
        List<string> dialogs = new List<string>();
        if (DialogManager.Instance != null)
        {
            Transform node = DialogManager.Instance.transform;
            // Children are read from last to first, so the top dialog is listed first; dialogs
            // already marked destroyed are left out and inactive ones tagged "(hidden)".
            for (int i = node.childCount - 1; i >= 0; i--)
            {
                BaseDialog dialog = node.GetChild(i).GetComponent<BaseDialog>();
                if (dialog != null && !dialog.GetDestroy())
                {
                    dialogs.Add(dialog.GetType().Name + (dialog.gameObject.activeSelf ? "" : " (hidden)"));
                }
            }
        }
        screen.Append("dialogs: ").Append(dialogs.Count == 0 ? "-" : string.Join(", ", dialogs)).Append('\n');
        foreach (Text text in ActiveComponents().OfType<Text>())
        {
            // Empty texts are skipped, and newlines are written as "\n" so each Text stays on one
            // output line.
            if (!string.IsNullOrEmpty(text.text))
            {
                screen.Append("  ").Append(text.gameObject.name).Append(": ").Append(text.text.Replace("\n", "\\n")).Append('\n');
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// Leaves as a phone app does: focus loss, then OnApplicationQuit to every active behaviour, and
    /// PlayerPrefs written.
    /// </summary>
    public void Quit()
    {
        // Repeated calls do nothing, so Program may call Quit after a quit command. A quit
        // requested by the game leaves this flag false, so the messages are still sent once here.
        if (mQuitted)
        {
            return;
        }
        // Focus loss comes before OnApplicationQuit and both come before PlayerPrefs.Save, so
        // values the game stores in those handlers are saved too.
        StandIn.Engine.SendMessageToAll("OnApplicationFocus", false);
        StandIn.Engine.SendMessageToAll("OnApplicationQuit", null);
        PlayerPrefs.Save();
        mQuitted = true;
    }

    /// <summary>
    /// Components of active objects (enabled ones, for behaviours) in hierarchy order: each loaded
    /// scene's roots, then the objects kept across loads.
    /// </summary>
    public static IEnumerable<Component> ActiveComponents()
    {
        // Lazy: components are produced as the caller iterates, root by root in the order
        // RootObjects gives.
        foreach (GameObject root in StandIn.Engine.RootObjects())
        {
            foreach (Component component in ActiveComponents(root))
            {
                yield return component;
            }
        }
    }

    static IEnumerable<Component> ActiveComponents(GameObject gameObject)
    {
        // An inactive object ends the descent, so its children are skipped whatever their own
        // activeSelf, as Unity's activeInHierarchy would have it. A null object yields nothing.
        if (gameObject == null || !gameObject.activeSelf)
        {
            yield break;
        }
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            // Null entries are skipped; components that are not Behaviours, such as Transform, are
            // always included, Behaviours only when enabled.
            if (component != null && (!(component is Behaviour behaviour) || behaviour.enabled))
            {
                yield return component;
            }
        }
        Transform transform = gameObject.transform;
        // Children are visited in sibling order after the object's own components, giving a
        // depth-first, parent-first order.
        for (int i = 0; i < transform.childCount; i++)
        {
            foreach (Component component in ActiveComponents(transform.GetChild(i).gameObject))
            {
                yield return component;
            }
        }
    }
}
