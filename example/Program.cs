// The example host: plays Unity's part for the two scenes. It builds both scenes in code,
// loads the one named, runs the frame loop and reads the player's and the device's actions
// from stdin (see README).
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
using Vuforia;

/// <summary>
/// Runs the app from the command line: Main reads the scene name and options, and Start resets the
/// engine, the static fields and the host state before registering both scenes and loading one.
/// Each stdin line then goes through Command, and whatever it returns is printed. Commands move
/// time (wait), change the device (tilt, offline, online, permission, vumark), send input (send,
/// drag), load scenes, and print the visible state through Show, Visible and PathOf. The loop ends
/// at end of input or once a quit has been requested, and quits if none was.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Without arguments the Velrazo scene starts.
        string scene = args.Length > 0 ? args[0] : "velrazo";
        string server = Host.Server, data = Path.Combine(Path.GetTempPath(), "example-data"), arguments = null;
        // Options come in name/value pairs after the scene name; a final name with no value is
        // skipped, and an unknown name returns exit code 2 before anything starts.
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--server": server = args[i + 1]; break;
                case "--data": data = args[i + 1]; break;
                case "--arguments": arguments = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Start(scene, server, data, arguments);
        string line;
        // Stops at end of input or as soon as the application has asked to quit.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
        // Quits on the way out unless a quit was already requested, for example by an exit button.
        if (!Application.QuitRequested)
        {
            Application.Quit();
        }
        return 0;
    }

    /// <summary>Starts the app as a fresh launch: the engine, its paths, the launch intent, the scenes.</summary>
    public static void Start(string scene, string server, string dataDir, string arguments = null)
    {
        // Engine, static fields, Android host state and the screen list are reset so a later Start
        // behaves as a fresh launch; permission starts granted.
        EngineLoop.Reset();
        ResetStatics();
        AndroidHost.Reset();
        Host.Screens.Clear();
        PermissionHost.Granted = true;
        // The trailing slash is trimmed because the scenes append paths that begin with /api/.
        Host.Server = server.TrimEnd('/');
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        Application.temporaryCachePath = Path.Combine(dataDir, "tmp");
        Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        if (arguments != null)
        {
            // The arguments option becomes the launch intent's arguments extra.
            AndroidHost.LaunchExtras["arguments"] = arguments;
        }
        SceneManager.RegisterScene("Velrazo", VelrazoScene.Build);
        SceneManager.RegisterScene("Factz", FactzScene.Build);
        // Any name other than factz, in any case, loads Velrazo.
        SceneManager.LoadScene(scene.ToLowerInvariant() == "factz" ? "Factz" : "Velrazo");
    }

    /// <summary>
    /// The game assembly's writable static fields and their values from the first launch, reused by
    /// every later one.
    /// </summary>
    static Dictionary<FieldInfo, object> firstStatics;

    /// <summary>A launch is a new process: the games' static fields get back the values of the first launch.</summary>
    static void ResetStatics()
    {
        if (firstStatics == null)
        {
            // Taken once: open generic types, constants and readonly fields are skipped, keeping
            // only fields whose values can be read and written back.
            firstStatics = typeof(GameplayManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (KeyValuePair<FieldInfo, object> field in firstStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
    }

    /// <summary>Runs one host command; returns what it prints.</summary>
    public static string Command(string line)
    {
        // Split into at most four words, so the fourth keeps its spaces: in send NAME METHOD rest
        // of text, the method gets all of rest of text.
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "tilt":
                Input.acceleration = new Vector3(0f, 0f, float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "send":
                GameObject target = GameObject.Find(arg);
                if (target == null)
                {
                    return "no active object " + arg + "\n";
                }
                // With an argument, the method gets the raw word if any MonoBehaviour on the
                // target declares it with one string parameter; otherwise Parse turns it into an
                // int, float or bool.
                if (words.Length > 3)
                {
                    target.SendMessage(words[2], TakesString(target, words[2]) ? words[3] : Parse(words[3]));
                }
                else
                {
                    target.SendMessage(words[2]);
                }
                // One frame step so the message's effects run before the next command.
                EngineLoop.Step();
                return "";
            case "drag":
                // A swipe, as the EventSystem delivers it to the object under the finger.
                GameObject dragged = GameObject.Find(arg);
                if (dragged == null)
                {
                    return "no active object " + arg + "\n";
                }
                PointerEventData swipe = new PointerEventData(null);
                // The swipe's x comes from the third word and its y from the fourth, 0 when
                // missing.
                swipe.delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 0f);
                // The whole gesture is delivered at once: pointer down, begin drag, drag, end
                // drag, pointer up.
                foreach (IPointerDownHandler h in dragged.GetComponents<IPointerDownHandler>()) h.OnPointerDown(swipe);
                foreach (IBeginDragHandler h in dragged.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(swipe);
                foreach (IDragHandler h in dragged.GetComponents<IDragHandler>()) h.OnDrag(swipe);
                foreach (IEndDragHandler h in dragged.GetComponents<IEndDragHandler>()) h.OnEndDrag(swipe);
                foreach (IPointerUpHandler h in dragged.GetComponents<IPointerUpHandler>()) h.OnPointerUp(swipe);
                EngineLoop.Step();
                return "";
            case "show":
                return Show();
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                return "";
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                return "";
            case "permission":
                PermissionHost.Granted = arg == "granted";
                return "";
            case "vumark":
                VuMarkBehaviour vumark = UnityEngine.Object.FindObjectOfType<VuMarkBehaviour>();
                // With no VuMarkBehaviour found there is nothing to see the mark, so a message is
                // returned.
                if (vumark == null)
                {
                    return "the camera is not open\n";
                }
                vumark.HostSeeVuMark(long.Parse(arg));
                EngineLoop.Step();
                return "";
            case "load":
                SceneManager.LoadScene(arg);
                return "";
            default:
                return "unknown command " + words[0] + "\n";
        }
    }

    static bool TakesString(GameObject target, string method)
    {
        // True if any component on the target has a method of that name, public or not, taking
        // exactly one string.
        return target.GetComponents<MonoBehaviour>().Select(b => b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .Any(m => m != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
    }

    static object Parse(string value)
    {
        // int is tried first, so 2 stays an int, 2.5 becomes a float, true a bool and any other
        // word stays a string.
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
        {
            return i;
        }
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            return f;
        }
        if (bool.TryParse(value, out bool b))
        {
            return b;
        }
        return value;
    }

    /// <summary>The screen as text: active screens, each active Text with its path, fill amounts, pictures, playing sounds.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        // A screen is listed when active in the hierarchy and no CanvasGroup above it has alpha 0.
        screen.Append("screens: ").AppendLine(string.Join(", ", Host.Screens.Where(s => s != null && s.activeInHierarchy && s.GetComponentsInParent<CanvasGroup>().All(g => g.alpha > 0f)).Select(s => s.name)));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(Visible))
        {
            // A text on a coloured panel (a card, a result row) shows the panel's colour.
            Image panel = text.transform.parent == null ? null : text.transform.parent.GetComponent<Image>();
            screen.Append(PathOf(text.transform)).Append(": ").Append(text.text);
            screen.AppendLine(panel == null ? "" : " (#" + ColorUtility.ToHtmlStringRGBA(panel.color) + ")");
        }
        // Only fills below 1 are listed, so a full image prints nothing.
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => Visible(i) && i.fillAmount < 1f))
        {
            screen.Append(PathOf(image.transform)).Append(" fill ").AppendLine(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (RawImage picture in UnityEngine.Object.FindObjectsOfType<RawImage>().Where(r => Visible(r) && r.texture != null))
        {
            screen.Append(PathOf(picture.transform)).Append(" picture ").Append(picture.texture.width).Append('x').AppendLine(picture.texture.height.ToString());
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
        {
            screen.Append(PathOf(source.transform)).Append(" plays ").Append(source.clip.name).Append(" volume ").AppendLine(source.volume.ToString("0.00", CultureInfo.InvariantCulture));
        }
        return screen.ToString();
    }

    /// <summary>Active, and not under a CanvasGroup faded out to nothing.</summary>
    static bool Visible(Behaviour ui)
    {
        // Active and enabled, with no CanvasGroup above it faded to alpha 0.
        return ui.isActiveAndEnabled && ui.GetComponentsInParent<CanvasGroup>().All(g => g.alpha > 0f);
    }

    public static string PathOf(Transform transform)
    {
        // Names are joined with / from the root down, for example
        // Factz/Canvas/UIStack/MainScreenFlow/MainScreen.
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}
