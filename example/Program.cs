using System;
using System.Collections.Generic;
using System.Globalization;
using EventsAsSO;
using JUTPS.InputEvents;
using JUTPS.InputSystem;
using PrimeTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

Room.Build();
string line;
while ((line = Console.ReadLine()) != null)
    Room.Run(line);

/// <summary>
/// The console host: loads the room as its scene would and plays it from typed commands.
/// </summary>
public static class Room
{
    private const float step = 0.02f;
    private static readonly Dictionary<string, GameObject> objects = new();
    private static readonly Dictionary<string, ItemDataSO> items = new();

    public static GameObject Find(string name)
    {
        return objects.TryGetValue(name, out GameObject go) ? go : null;
    }

    public static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0, float yaw = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        objects[name] = go;
        return go;
    }

    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            Engine.SetField(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        return Set(go.AddComponent<T>(), fields);
    }

    private static UnityEvent On(params UnityAction[] actions)
    {
        UnityEvent unityEvent = new UnityEvent();
        foreach (UnityAction action in actions)
            unityEvent.AddListener(action);
        return unityEvent;
    }

    private static ClickableButtonWithNewEventSystem Clickable(GameObject go, UnityAction action)
    {
        return Add<ClickableButtonWithNewEventSystem>(go, "onClick", On(action));
    }

    private static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    private static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    private static void Collectable(string name, GameObject parent)
    {
        items[name] = Asset<ItemDataSO>(name);
        Collectable collectable = Add<Collectable>(Make(name, parent), "item", items[name]);
        Clickable(collectable.gameObject, collectable.Collect);
    }

    private static void Listen(GameObject go, GameEvent gameEvent, UnityAction response)
    {
        Add<GameEventListener>(go, "theEvent", gameEvent, "response", On(response));
    }

    // The puzzle's ClickableSolvableObject, with its camera point in front of it.
    private static void Zoomable(GameObject go, UnityEvent onBack, params UnityAction<bool>[] setInteractive)
    {
        UnityEvent onZoomIn = new UnityEvent();
        foreach (UnityAction<bool> action in setInteractive)
        {
            onZoomIn.AddListener(() => action(true));
            onBack.AddListener(() => action(false));
        }
        Add<ClickableSolvableObject>(go, "cameraPoint", Make(go.name + "View", go, 0, 0, -0.5f).transform, "onZoomIn", onZoomIn);
    }

    private static T[] Fasteners<T>(string name, GameObject plate, GameEvent onRemoved, ItemDataSO tool) where T : ScrewdriverScrew, new()
    {
        T[] fasteners = new T[4];
        for (int i = 0; i < fasteners.Length; i++)
        {
            fasteners[i] = Add<T>(Make(name + (i + 1), plate, i % 2 * 0.2f, i / 2 * 0.2f), "onScrewRemoved", onRemoved, "screwdriverItem", tool, "audioClip", Clip(name));
            Clickable(fasteners[i].gameObject, fasteners[i].TryRemove);
        }
        return fasteners;
    }

    public static void Build()
    {
        Engine.Clear();
        objects.Clear();
        items.Clear();
        GameObject room = Make("Room", null);
        room.SetActive(false);

        GameObject audio = Make("AudioManager", room);
        Add<AudioManager>(audio, "sfxSource", audio.AddComponent<AudioSource>());
        Add<Inventory>(Make("Inventory", room));

        // Camera rig, resting on the intro's point.
        Transform[] points = new Transform[4];
        for (int i = 0; i < points.Length; i++)
            points[i] = Make("CameraPoint" + i, room, 0, 1.6f, 0, i * 90).transform;
        GameObject rig = Make("CameraRig", points[2].gameObject);
        Make("Camera", rig).AddComponent<Camera>();
        GameObject ui = Make("ScreenSpaceUI", room);
        PlayerPOVController pov = Add<PlayerPOVController>(rig, "screenSpaceUI", ui, "uiButtonLeft", Make("Left", ui), "uiButtonRight", Make("Right", ui),
            "uiButtonBack", Make("Back", ui), "audioClipClickArrow", Clip("Arrow"), "audioClipZoom", Clip("Zoom"), "audioClipSinkFall", Clip("SinkFall"), "fixedCameraPoints", points);
        Clickable(Find("Left"), pov.CameraTransitionLeft);
        Clickable(Find("Right"), pov.CameraTransitionRight);
        UnityEvent onBack = On(pov.ReturnToFixedPosition);
        Add<ClickableButtonWithNewEventSystem>(Find("Back"), "onClick", onBack);
        CustomInputEvents input = Make("Input", room).AddComponent<CustomInputEvents>();
        input.Actions.Add(new InputEvent { Action = new InputAction(binding: "<Keyboard>/escape"), OnPerformed = onBack });

        GameEvent screwRemoved = Asset<GameEvent>("ScrewRemoved");
        GameEvent boltRemoved = Asset<GameEvent>("BoltRemoved");
        GameEvent fuseInserted = Asset<GameEvent>("FuseInserted");
        GameEvent boxButtonClicked = Asset<GameEvent>("BoxButtonClicked");
        GameEventWithTextPrompt noPower = Asset<GameEventWithTextPrompt>("NoPower");
        Set(noPower, "textPrompt", Set(Asset<TextPromptSO>("NoPowerText"), "text", "The panel has no power."));
        UnityEvent<TextPromptSO> onPrompt = new UnityEvent<TextPromptSO>();
        onPrompt.AddListener(prompt => Debug.Log("Prompt: " + prompt.Text));
        Add<GameEventWithTextPromptListener>(Make("TextPrompts", room), "playTextPrompt", onPrompt);

        // Toolbox with the screwdriver and the wrench.
        GameObject toolboxGo = Make("Toolbox", room, -1, 0.5f, 1);
        GameObject toolboxContent = Make("ToolboxContent", toolboxGo);
        Collectable("Screwdriver", toolboxContent);
        Collectable("Wrench", toolboxContent);
        Toolbox toolbox = Add<Toolbox>(toolboxGo, "releasableContent", toolboxContent, "topPart", Make("ToolboxLid", toolboxGo).transform,
            "interactiveAreaToOpen", Make("ToolboxLatch", toolboxGo), "audioClip", Clip("ToolboxOpen"));
        Clickable(Find("ToolboxLatch"), toolbox.Open);
        Zoomable(toolboxGo, onBack, toolbox.SetInteractive);

        // Screwdriver panel with a floor button behind it, and the fuse holder.
        GameObject screwPanelGo = Make("ScrewdriverPanel", room, 1, 1, 1);
        GameObject screwPlate = Make("ScrewdriverPlate", screwPanelGo);
        ScrewdriverScrew[] screws = Fasteners<ScrewdriverScrew>("Screw", screwPlate, screwRemoved, items["Screwdriver"]);
        GameObject screwPanelContent = Make("ScrewdriverPanelContent", screwPanelGo);
        Collectable("FloorButton0", screwPanelContent);
        GameObject holderGo = Make("FuseHolder", screwPanelGo, 0.3f);
        FuseHolder holder = Add<FuseHolder>(holderGo, "clickableArea", Make("FuseSlot", holderGo), "insertedFuse", Make("InsertedFuse", holderGo), "onFuseInserted", fuseInserted);
        Clickable(Find("FuseSlot"), holder.TryInsertingFuse);
        ScrewdriverPanel screwPanel = Add<ScrewdriverPanel>(screwPanelGo, "releasableContent", screwPanelContent, "coveringPlate", screwPlate, "screws", screws,
            "fuseHolder", holder, "screwdriverItem", items["Screwdriver"]);
        Listen(screwPanelGo, screwRemoved, screwPanel.CheckIfSolved);
        Zoomable(screwPanelGo, onBack, screwPanel.SetInteractive, holder.SetInteractive);

        // Window cover holding the fuse.
        GameObject coverGo = Make("WindowCover", room, 0, 1.5f, -1.5f);
        GameObject coverPlate = Make("WindowPlate", coverGo);
        WrenchBolt[] bolts = Fasteners<WrenchBolt>("Bolt", coverPlate, boltRemoved, items["Wrench"]);
        GameObject coverContent = Make("WindowCoverContent", coverGo);
        Collectable("Fuse", coverContent);
        Set(holder, "fuseItem", items["Fuse"]);
        WindowCoverPanel cover = Add<WindowCoverPanel>(coverGo, "releasableContent", coverContent, "coveringPlate", coverPlate, "bolts", bolts, "wrenchItem", items["Wrench"]);
        Listen(coverGo, boltRemoved, cover.CheckIfSolved);
        Zoomable(coverGo, onBack, interactive => Array.ForEach(bolts, bolt => bolt.SetInteractive(interactive)));

        // Buttons box of nine, holding the other floor button.
        GameObject boxGo = Make("ButtonsBox", room, -1, 1, -1);
        ButtonsBoxButton[] boxButtons = new ButtonsBoxButton[9];
        for (int i = 0; i < boxButtons.Length; i++)
        {
            boxButtons[i] = Add<ButtonsBoxButton>(Make("BoxButton" + i, boxGo, i % 3 * 0.1f, i / 3 * 0.1f), "onButtonClicked", boxButtonClicked, "audioClip", Clip("BoxButton"));
            Clickable(boxButtons[i].gameObject, boxButtons[i].Toggle);
        }
        GameObject boxContent = Make("ButtonsBoxContent", boxGo);
        Collectable("FloorButton9", boxContent);
        ButtonsBox box = Add<ButtonsBox>(boxGo, "animator", boxGo.AddComponent<Animator>(), "releasableContent", boxContent, "audioClipOpen", Clip("BoxOpen"), "buttons", boxButtons);
        Listen(boxGo, boxButtonClicked, box.CheckIfSolved);
        Zoomable(boxGo, onBack, box.SetInteractive);

        // Elevator panel: floors 0 to 9 as its first children, 0 and 9 missing, all unpowered.
        GameObject panelGo = Make("ElevatorPanel", room, 1, 1.2f, -1);
        ElevatorControllerPanelButton[] floors = new ElevatorControllerPanelButton[10];
        for (int i = 0; i < floors.Length; i++)
        {
            GameObject floorGo = Make("PanelButton" + i, panelGo, 0, i * 0.05f);
            floors[i] = Add<ElevatorControllerPanelButton>(floorGo, "buttonVisuals", Make("Floor" + i + "Visuals", floorGo), "clickableArea", Make("Floor" + i, floorGo),
                "glowablePart", Make("Floor" + i + "Light", floorGo), "visibleByDefault", i % 9 != 0, "itemToSolve", items.GetValueOrDefault("FloorButton" + i),
                "onClickWhenNotFunctional", On(noPower.Raise), "audioClipClickable", Clip("PanelClick"), "audioClipFunctional", Clip("PanelFloor"));
            Clickable(Find("Floor" + i), floors[i].Click);
        }
        ElevatorControllerPanel panel = panelGo.AddComponent<ElevatorControllerPanel>();
        GameObject repairArea = Make("PanelRepairArea", panelGo);
        Set(panel, "buttons", floors, "clickableArea", repairArea, "buttonEventSystem", Clickable(repairArea, panel.OnClick), "audioClipRepair", Clip("Repair"));
        Listen(panelGo, fuseInserted, panel.TurnOnPower);
        Zoomable(panelGo, onBack, panel.SetInteractive);
        Add<Elevator>(Make("Elevator", room, 0, 12), "controllerPanel", panel, "currentFloor", 4, "audioClipReachFloor", Clip("Ding"));

        // The outro on the final floor.
        GameObject fogGo = Make("PurpleFog", room);
        PurpleFog fog = Add<PurpleFog>(fogGo, "fogAtGroundVisuals", Make("FogAtGround", fogGo), "fogAtGroundAudio", Sound("FogAtGroundSound", fogGo),
            "fogAtWallsVisuals", Make("FogAtWalls", fogGo), "fogAtWallsAudio", Sound("FogAtWallsSound", fogGo));
        Set(panel, "onReachFinalyActivatedFloor", On(() => Sequence.Create()
            .ChainCallback(() => pov.ShowScreenSpaceUI(false))
            .ChainCallback(pov.LookTowardsTheDoor)
            .ChainDelay(1.5f)
            .ChainCallback(fog.ShowFogAtGround)
            .ChainCallback(fog.PlayFogAtGroundSound)
            .ChainDelay(1f)
            .ChainCallback(fog.ShowFogAtWalls)
            .ChainCallback(fog.PlayFogAtWallsSound)
            .ChainDelay(2f)
            .ChainCallback(pov.SinkDownAnimation)
            .ChainDelay(4.5f)
            .ChainCallback(fog.FadeOutSound)
            .ChainCallback(pov.StartDollyZoom)
            .ChainDelay(7f)
            .ChainCallback(fog.StopVisuals)));

        room.SetActive(true);
        Engine.SetMouse(Screen.width / 2f, Screen.height / 2f);
        Engine.Step(step);
    }

    private static GameObject Sound(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<AudioSource>().clip = Clip(name);
        return go;
    }

    // One command: click NAME, select ITEM, key PATH, mouse X Y, wait SECONDS or show NAME.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject target = words.Length == 2 ? Find(words[1]) : null;
        float[] numbers = Array.ConvertAll(words[Math.Min(1, words.Length)..], word => float.TryParse(word, CultureInfo.InvariantCulture, out float number) ? number : float.NaN);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click" when target != null:
                foreach (IPointerClickHandler handler in target.activeInHierarchy ? target.GetComponents<IPointerClickHandler>() : new IPointerClickHandler[0])
                {
                    if (!(handler is Behaviour behaviour) || behaviour.enabled)
                        handler.OnPointerClick(new PointerEventData());
                }
                break;
            case "select" when words.Length == 2 && items.ContainsKey(words[1]):
                Inventory.Instance.SelectItem(items[words[1]]);
                break;
            case "key" when words.Length == 2:
                Engine.PressKey(words[1]);
                break;
            case "mouse" when numbers.Length == 2 && !float.IsNaN(numbers[0] + numbers[1]):
                Engine.SetMouse(numbers[0], numbers[1]);
                break;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                for (int i = (int)Math.Round(numbers[0] / step); i > 0; i--)
                    Engine.Step(step);
                break;
            case "show" when target != null:
                Transform t = target.transform;
                Console.WriteLine($"{target.name}: {(target.activeSelf ? "active" : "inactive")}, parent {t.parent?.gameObject.name ?? "none"}, localPosition {t.localPosition}, localRotation {t.localRotation.eulerAngles}");
                break;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command or name: " + line);
                break;
        }
    }
}
