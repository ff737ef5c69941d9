// The host's part: plays what Unity does for the game's scripts. It creates the first scene, builds each
// scene the game loads in code (as the scene file would), steps frames and feeds typed device input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Fenralor.Utils;
using Fenralor.Utils.Downloads;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Server;
using Fenralor.Utils.Services;
using Fenralor.Utils.Social;
using Fenralor.Utils.Users;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    private static string lastShownGUI = "";
    private static string shownCamera;

    public static void Main(string[] args)
    {
        SceneManager.RegisterSceneBuilder("Main", Scenes.BuildMain);
        SceneManager.RegisterSceneBuilder("Menu", Scenes.BuildMenu);
        LevelScene.Register(args);
        Get<GlobalEvents>().SubscribeToAnyEvent(e => Console.WriteLine("[Event] " + Describe(e)));
        AudioSource.Played += source => Console.WriteLine("[Audio] Play " + Describe(source));
        AudioSource.Stopped += source => Console.WriteLine("[Audio] Stop " + Describe(source));
        // The project's physics layers, as its settings name them.
        LayerMask.SetLayerName(8, "Small");
        LayerMask.SetLayerName(9, "Medium");
        LayerMask.SetLayerName(10, "Big");

        // The first scene: the launcher that loads "Main".
        new GameObject("ObbLoaderStarter").AddComponent<ObbLoaderStarter>();
        EngineLoop.Step(3);

        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
                ShowCamera();
            }
            catch (Exception e)
            {
                Console.WriteLine("[Host] " + e.GetType().Name + ": " + e.Message);
            }
            ShowGUI();
        }
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                EngineLoop.Step(int.Parse(words[1]));
                break;
            case "quit":
                Application.Quit();
                EngineLoop.Step();
                break;
            case "key":
                KeyCode key = (KeyCode) Enum.Parse(typeof(KeyCode), words[1], true);
                Input.SetKey(key, true);
                EngineLoop.Step();
                Input.SetKey(key, false);
                EngineLoop.Step();
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                EngineLoop.Step();
                break;
            case "click":
                GameObject target = Find(words[1]);
                string text = string.Join(" ", words.Skip(1));
                if (target == null && GUI.LastShown.Any(shown => shown.EndsWith(text) || shown == "[" + text + "]"))
                {
                    // A button or toggle of the immediate-mode GUI, clicked in the next GUI pass, and the
                    // pass after it drawn.
                    GUILayout.Click(text);
                    EngineLoop.Step(2);
                    break;
                }
                if (target == null)
                {
                    Console.WriteLine("[Host] nothing named " + words[1]);
                    break;
                }
                // The control (a button, a toggle) takes the pointer's click as the event system hands it on, so one
                // that isn't interactable does nothing.
                UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(target, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current),
                    UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
                EngineLoop.Step();
                break;
            case "pick":
                // Picks the option of that text in a dropdown's list.
                var dropdown = EngineLoop.Find(words[1]).GetComponent<UnityEngine.UI.Dropdown>();
                string option = string.Join(" ", words.Skip(2));
                int index = dropdown.options.FindIndex(o => o.text == option);
                if (index < 0)
                {
                    Console.WriteLine("[Host] " + words[1] + " offers no " + option);
                    break;
                }
                dropdown.value = index;
                EngineLoop.Step();
                break;
            case "button":
                // A gamepad (or input manager) button, pressed for a frame.
                Input.SetButton(words[1], true);
                EngineLoop.Step();
                Input.SetButton(words[1], false);
                EngineLoop.Step();
                break;
            case "show":
                Show(words[1]);
                break;
            case "swipe":
                // A finger drawn 200 pixels across the middle of the screen over five frames.
                Vector3 step = words[1] == "up" ? Vector3.up : words[1] == "down" ? Vector3.down : words[1] == "left" ? Vector3.left : Vector3.right;
                Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                Press(start);
                for (int i = 1; i <= 5; i++)
                {
                    Input.SetMousePosition(start + step * 40f * i);
                    EngineLoop.Step();
                }
                Release();
                break;
            case "tap":
                // An object by name, or a point of the world as X,Y,Z (e.g. where one of several
                // buttons of the same name stands).
                string[] point = words[1].Split(',');
                GameObject tapped = EngineLoop.Find(words[1]);
                if (tapped == null && point.Length != 3)
                {
                    Console.WriteLine("[Host] nothing named " + words[1]);
                    break;
                }
                Press(Camera.main.WorldToScreenPoint(tapped != null ? tapped.transform.position
                    : new Vector3(float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[1], CultureInfo.InvariantCulture), float.Parse(point[2], CultureInfo.InvariantCulture))));
                Release();
                break;
            case "drag":
                // A finger (the mouse) put down on an object and drawn DX, DY pixels over five frames; it
                // stays down until "release".
                GameObject dragged = EngineLoop.Find(words[1]);
                if (dragged == null)
                {
                    Console.WriteLine("[Host] nothing named " + words[1]);
                    break;
                }
                Vector3 from = dragged.transform is RectTransform ? dragged.transform.position : Camera.main.WorldToScreenPoint(dragged.transform.position);
                Vector3 by = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0f);
                Press(from);
                for (int i = 1; i <= 5; i++)
                {
                    Input.SetMousePosition(from + by * (i / 5f));
                    EngineLoop.Step();
                }
                break;
            case "release":
                Release();
                break;
            case "flow":
                // What a screen's button sends: a flow event on the top layer's channel.
                LayerActivator top = (LayerActivator) Get<FlowLayerService>().Stack.Activator.TopLayer;
                Type eventType = words[1].LoadType();
                top.InterfaceInjector.GetModule<IDependencyInjector>().GetInjectable<IEventDispatcher>().Invoke(eventType, Activator.CreateInstance(eventType));
                EngineLoop.Step();
                break;
            case "popup":
                Get<PopupService>().ShowDialog(words[1], layer => Console.WriteLine("[Host] popup answered: " + (layer != null ? layer.Name : "none")));
                EngineLoop.Step();
                break;
            case "mission":
                // What the mission select and loading screens do: select the mission, go on to loading it,
                // and into the game once it is loaded.
                Get<MissionSelectionService>().SetCurrentMission(Get<MissionDatabase>().GetMission(words[1]));
                Run(new[] { "flow", "NextEvent" });
                Run(new[] { "flow", "NextEvent" });
                EngineLoop.Step(2);
                Run(new[] { "flow", "NextEvent" });
                break;
            case "texts":
                // What the screen shows: every active Text and TextMesh (under the named object, if one is named), by path.
                foreach (GameObject onScreen in EngineLoop.FindAll())
                {
                    string shownText = onScreen.GetComponent<UnityEngine.UI.Text>()?.text ?? onScreen.GetComponent<TextMesh>()?.text;
                    string path = PathOf(onScreen.transform);
                    if (!string.IsNullOrEmpty(shownText) && (words.Length < 2 || ("/" + path + "/").Contains("/" + words[1] + "/")))
                    {
                        Console.WriteLine("[Screen] " + path + ": " + shownText.Replace("\n", " / "));
                    }
                }
                break;
            case "progress":
                MissionUnlockedService unlocked = Get<MissionUnlockedService>();
                foreach (MissionDatabase.MissionData mission in Get<MissionDatabase>().GetMissions())
                {
                    // Open as mission select shows it: the previous mission completed, or the first of an unlocked chapter.
                    bool open = unlocked.IsPreviousMissionUnlocked(mission) || unlocked.IsFirstMissionOfUnlockedChapter(mission);
                    Console.WriteLine("[Host] " + mission.MissionIdentifier + (unlocked.IsMissionCompleted(mission) ? " completed" : open ? " open" : " locked"));
                }
                break;
            // The framework's services that no screen of the game calls yet, called as a screen would.
            case "connection":
                bool answered = false;
                new ConnectionChecker(Get<CoroutineService>(), Get<PingServer>(), Get<SocialLoginService>(), 10f).CheckConnection((success, error) =>
                {
                    answered = true;
                    Console.WriteLine("[Host] connection: " + (success ? "success" : error.ToString()));
                }, words.Length > 1 && words[1] == "login");
                StepRealtime(() => answered);
                break;
            case "signin":
                Get<SocialLoginService>().Login((success, silent, error, data) => Console.WriteLine("[Host] signed in: " + success + " as " + Get<SocialService>().LocalUser.userName));
                break;
            case "achievement":
                Get<SocialService>().ReportProgress(words[1], double.Parse(words[2]), ok => Console.WriteLine("[Host] achievement " + words[1] + " reported: " + ok));
                Get<SocialService>().LoadAchievements(all => Console.WriteLine("[Host] achievements: " + string.Join(", ", all.Select(a => a.id + " " + a.percentCompleted + "%"))));
                break;
            case "score":
                Get<SocialService>().ReportScore(long.Parse(words[2]), words[1], ok => Console.WriteLine("[Host] score posted to " + words[1] + ": " + ok));
                Get<SocialService>().LoadScores(words[1], all => Console.WriteLine("[Host] leaderboard " + words[1] + ": " + string.Join(", ", all.Select(a => a.value))));
                break;
            case "swrvebutton":
                // What the Swrve SDK does when an in-app message's custom button is pressed: it hands the
                // button's action to the game's custom-button listener.
                foreach (GameObject listener in EngineLoop.FindAll().Where(g => g.GetComponent<SwrveUnity.Messaging.ISwrveCustomButtonListener>() != null))
                {
                    listener.GetComponent<SwrveUnity.Messaging.ISwrveCustomButtonListener>().OnAction(string.Join(" ", words.Skip(1)));
                }
                break;
            case "steamachievement":
                Get<SteamAchievementsService>().SetAchievement(words[1]);
                break;
            case "image":
                // An image on a screen showing a picture from the web: what it shows after each change.
                var image = new GameObject(words[1] + "Image").AddComponent<UnityEngine.UI.Image>();
                int shown = 0;
                Action imageSet = () =>
                {
                    shown++;
                    Sprite sprite = image.sprite;
                    Console.WriteLine("[Host] " + words[1] + " image at frame " + Time.frameCount + ": " + (sprite != null ? "sprite " + sprite.rect.width + "x" + sprite.rect.height : "no sprite") + ", color " + image.color);
                };
                if (words[1] == "avatar") Get<AvatarImageDownloadService>().LoadImage(image, words[2], imageSet);
                else Get<BannerImageDownloadService>().LoadImage(image, words[2], imageSet);
                StepRealtime(() => shown > 1 || image.sprite != null);
                break;
            default:
                Console.WriteLine("[Host] commands: frames N, swipe up|down|left|right, tap OBJECT, click OBJECT, drag OBJECT DX DY, release, pick DROPDOWN OPTION, key NAME, button NAME, axis NAME VALUE, flow EVENT, popup TYPE, mission ID, texts [OBJECT], progress, "
                    + "show OBJECT|screen|MATERIAL, connection [login], signin, achievement ID PERCENT, score BOARD VALUE, steamachievement ID, swrvebutton ACTION, image avatar|banner URL, quit");
                break;
        }
    }

    private static T Get<T>() where T : IService
    {
        return GlobalServiceLocator.Instance.Get<T>();
    }

    /// <summary>
    /// Steps frames at the pace of the wall clock, as a player would, until done (at most a minute):
    /// for what waits on the network.
    /// </summary>
    private static void StepRealtime(Func<bool> done)
    {
        for (int i = 0; i < 3600 && !done(); i++)
        {
            EngineLoop.Step();
            System.Threading.Thread.Sleep((int)(EngineLoop.DeltaTime * 1000));
        }
    }

    /// <summary>
    /// Prints what the screen shows of an object: its text, whether a toggle is on, a dropdown's
    /// choice (and its open list's scroll), an animator's state, a graphic's fade, its scale, whether
    /// it takes no input, the graphic a button draws through, and whether it is selected; "screen"
    /// prints the display, a material's path its properties.
    /// </summary>
    private static void Show(string name)
    {
        if (name == "screen")
        {
            Console.WriteLine("[Host] screen " + Screen.width + " x " + Screen.height + (Screen.fullScreen ? " full screen" : " windowed") + ", quality " + QualitySettings.GetQualityLevel());
            return;
        }
        GameObject target = Find(name);
        if (target == null && name.Contains("/") && Resources.Load<Material>(name) != null)
        {
            // A material of Resources (e.g. one a level's shader settings pass values to): its properties.
            Console.WriteLine("[Host] " + name + " " + string.Join(", ", Resources.Load<Material>(name).Properties()));
            return;
        }
        if (target == null)
        {
            Console.WriteLine("[Host] nothing named " + name);
            return;
        }
        var text = target.GetComponent<UnityEngine.UI.Text>();
        var toggle = target.GetComponent<UnityEngine.UI.Toggle>();
        var dropdown = target.GetComponent<UnityEngine.UI.Dropdown>();
        var animator = target.GetComponent<Animator>();
        var joystick = target.GetComponent<Fenralor.Utils.InputHandling.FenralorJoystick>();
        var graphic = target.GetComponent<UnityEngine.UI.Graphic>();
        var selectable = target.GetComponent<UnityEngine.UI.Selectable>();
        var list = target.GetComponentInChildren<UnityEngine.UI.ScrollRect>();
        var system = UnityEngine.EventSystems.EventSystem.current;
        Console.WriteLine("[Host] " + name + (text != null ? " \"" + text.text + "\"" : "") + (toggle != null ? (toggle.isOn ? " on" : " off") : "")
            + (dropdown != null ? " " + string.Join(", ", dropdown.options.Select(o => o.text)) + " [" + dropdown.options[dropdown.value].text + "]" : "")
            + (animator != null ? " state " + animator.CurrentStateName : "")
            + (target.transform is RectTransform ? " at " + (Vector2)target.transform.position : " at " + target.transform.position)
            + (joystick != null ? (joystick.IsActive ? " held" : " free") + " axes " + joystick.GetAxis("HorizontalMovement") + ", " + joystick.GetAxis("VerticalMovement") : "")
            + (graphic != null && graphic.color.a < 1f ? " alpha " + graphic.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (target.transform.localScale != Vector3.one ? " scale " + target.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (selectable != null && !selectable.IsInteractable() ? " not interactable" : "")
            + (selectable != null && selectable.targetGraphic != null && selectable.targetGraphic.gameObject != target ? " drawn by " + selectable.targetGraphic.name : "")
            + (list != null ? " list scrolled to " + list.verticalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (system != null && system.currentSelectedGameObject == target ? " selected" : ""));
    }

    /// <summary>
    /// An object by its name, or else by the text it shows (e.g. a language in the settings' list).
    /// </summary>
    private static GameObject Find(string name)
    {
        return EngineLoop.Find(name) ?? EngineLoop.FindAll().FirstOrDefault(g => g.GetComponent<UnityEngine.UI.Text>() != null && g.GetComponent<UnityEngine.UI.Text>().text == name);
    }

    /// <summary>
    /// What the immediate-mode GUI drew in the last frame, when it changed.
    /// </summary>
    private static void ShowGUI()
    {
        string shown = string.Join(" | ", GUI.LastShown);
        if (shown != lastShownGUI)
        {
            lastShownGUI = shown;
            Console.WriteLine("[GUI] " + shown);
        }
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    private static void Press(Vector3 screenPoint)
    {
        Input.SetMousePosition(screenPoint);
        Input.SetMouseButton(0, true);
        EngineLoop.Step();
    }

    /// <summary>
    /// Lifts the finger and lets the move it asked for play out.
    /// </summary>
    private static void Release()
    {
        Input.SetMouseButton(0, false);
        EngineLoop.Step(60);
    }

    /// <summary>
    /// The clip, with its volume, and where it plays when it is positioned.
    /// </summary>
    private static string Describe(AudioSource source)
    {
        return source.clip.name + " volume " + source.volume.ToString("0.##") + (source.mute ? " (muted)" : "")
            + (source.spatialBlend > 0f ? " at " + source.transform.position : "");
    }

    /// <summary>
    /// The camera that renders (the first enabled one) and its pose, when they changed.
    /// </summary>
    private static void ShowCamera()
    {
        Camera camera = Camera.main;
        string shown = camera == null ? "none" : camera.name + " at " + camera.transform.position + " facing " + camera.transform.forward;
        if (shown != shownCamera)
        {
            shownCamera = shown;
            Console.WriteLine("[Camera] " + shown);
        }
    }

    /// <summary>
    /// The event's type with its public values, e.g. "OnStateEnteredEvent State=Menu".
    /// </summary>
    private static string Describe(object e)
    {
        var values = e.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
            .Select(p => new { p.Name, Value = p.GetValue(e) })
            .Concat(e.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => new { f.Name, Value = f.GetValue(e) }))
            .Where(v => v.Value != null)
            .Select(v => v.Name + "=" + Value(v.Value));
        return string.Join(" ", new[] { e.GetType().Name }.Concat(values));
    }

    private static string Value(object value)
    {
        PropertyInfo name = value.GetType().GetProperty("Name") ?? value.GetType().GetProperty("name");
        return name != null && name.PropertyType == typeof(string) ? (string) name.GetValue(value) : value.ToString();
    }
}
