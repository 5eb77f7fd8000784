/*
 * Each test builds the puzzle room again, drives it with text commands ("click", "wait", "select",
 * "mouse", "key") passed one at a time to Room.Run, and then checks which objects are active,
 * where the camera rig is parented, positions and what was printed. The constructor redirects
 * Console into a StringWriter. Play clears that buffer before running its commands, so an
 * assertion on its result sees only that call's output. The named scripts are chained to reach
 * later puzzle stages. Parallel runs are turned off because Console.SetOut is process-wide and the
 * engine keeps its objects and coroutines in static lists.
 */
using System;
using System.IO;
using EventsAsSO;
using JUTPS.InputEvents;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's room, as its start does, and plays it with the host's commands.
public class RoomTests
{
    /// <summary>
    /// Opens the toolbox and collects the Screwdriver and the Wrench. Every script except repair
    /// ends with Back and a 1.5-second wait, so the next script starts from the room view. Later
    /// scripts need the items gathered by earlier ones.
    /// </summary>
    private static readonly string[] toolbox = { "click Toolbox", "wait 1.5", "click ToolboxLatch", "click Screwdriver", "click Wrench", "click Back", "wait 1.5" };
    /// <summary>
    /// Needs the Screwdriver from toolbox. It takes out the four screws, then collects FloorButton0
    /// from behind the panel.
    /// </summary>
    private static readonly string[] screwPanel = { "click ScrewdriverPanel", "wait 1.5", "select Screwdriver", "click Screw1", "click Screw2", "click Screw3", "click Screw4", "wait 1", "click FloorButton0", "click Back", "wait 1.5" };
    /// <summary>
    /// Presses 0, 5 and 7 to open the box, then collects FloorButton9.
    /// </summary>
    private static readonly string[] box = { "click ButtonsBox", "wait 1.5", "click BoxButton0", "click BoxButton5", "click BoxButton7", "wait 1", "click FloorButton9", "click Back", "wait 1.5" };
    /// <summary>
    /// Needs the Wrench. It removes the four bolts and collects the Fuse.
    /// </summary>
    private static readonly string[] window = { "click WindowCover", "wait 1.5", "select Wrench", "click Bolt1", "click Bolt2", "click Bolt3", "click Bolt4", "wait 1", "click Fuse", "click Back", "wait 1.5" };
    /// <summary>
    /// Needs both floor buttons from screwPanel and box. Unlike the other scripts it does not go
    /// Back, so the camera stays on the elevator panel.
    /// </summary>
    private static readonly string[] repair = { "click ElevatorPanel", "wait 1.5", "select FloorButton0", "click PanelRepairArea", "select FloorButton9", "click PanelRepairArea" };
    /// <summary>
    /// Every test's console output goes here. Play returns it.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so the room is rebuilt every time. Build runs
    /// before the redirect, and Play clears the buffer anyway, so text printed while building never
    /// reaches an assertion.
    /// </summary>
    public RoomTests()
    {
        Room.Build();
        Console.SetOut(output);
    }

    // Returns what the lines printed.
    private string Play(params string[][] scripts)
    {
        // Clearing first means earlier Play calls in the same test do not leak into this result.
        output.GetStringBuilder().Clear();
        foreach (string[] script in scripts)
            Array.ForEach(script, Room.Run);
        return output.ToString();
    }

    /// <summary>
    /// A single script also comes here, because a string[] argument fits this overload in normal
    /// form.
    /// </summary>
    private string Play(params string[] lines) => Play(new[] { lines });

    /// <summary>
    /// True only when the object and every parent are active and none is destroyed, as the stub's
    /// activeInHierarchy computes it.
    /// </summary>
    private static bool Active(string name) => Room.Find(name).activeInHierarchy;

    /// <summary>
    /// Tells which camera point or view the named object, usually CameraRig, is parented under. It
    /// throws for a root object.
    /// </summary>
    private static string Parent(string name) => Room.Find(name).transform.parent.gameObject.name;

    [Fact]
    public void TheCameraSwaysTowardsTheMouseAndTheArrowsWrapBothWays()
    {
        // With the mouse at x 1920, y 0, the rig's local rotation settles after 3 seconds at about
        // 2 degrees about x and 5 about y. xUnit compares these to one decimal place.
        Play("mouse 1920 0", "wait 3");
        Vector3 sway = Room.Find("CameraRig").transform.localRotation.eulerAngles;
        Assert.Equal(2f, sway.x, 1);
        Assert.Equal(5f, sway.y, 1);
        Assert.False(Active("Left"));

        // Left is hidden at the start, so this first zooms onto the toolbox and backs out, which
        // brings both arrows back. Back returns the rig to CameraPoint2, as the last test shows.
        // Two Right clicks then go to 3 and wrap to 0, and the Left click below wraps from 0 to 3.
        Play("click Toolbox", "wait 1.5", "click Back", "wait 1.5", "click Right", "wait 1.5", "click Right", "wait 1.5");
        Assert.Equal("CameraPoint0", Parent("CameraRig"));
        Play("click Left", "wait 1.5");
        Assert.Equal("CameraPoint3", Parent("CameraRig"));
    }

    [Fact]
    public void AClickZoomsOntoAPuzzleAndBackReturns()
    {
        // Half a second in, the latch is already clickable but Back is not. Back appears only once
        // the move ends.
        Play("click Toolbox", "wait 0.5");
        Assert.True(Active("ToolboxLatch"));
        Assert.False(Active("Back"));

        // A click on ButtonsBox is ignored while zoomed onto the toolbox. The rig stays under
        // ToolboxView, and the later BoxButton0 click leaves its local z at 0.
        Play("wait 1", "click ButtonsBox", "wait 1.5", "click BoxButton0");
        Assert.Equal("ToolboxView", Parent("CameraRig"));
        Assert.Equal(0f, Room.Find("BoxButton0").transform.localPosition.z);
        Assert.True(Active("Back"));

        Play("click Back", "wait 1.5");
        Assert.False(Active("ToolboxLatch"));
        Assert.True(Active("Left") && Active("Right"));
    }

    [Fact]
    public void TheOutroCameraLooksAtTheDoorSinksAndDollyZooms()
    {
        PlayerPOVController pov = Room.Find("CameraRig").GetComponent<PlayerPOVController>();
        Transform rig = pov.transform;
        Play("click ElevatorPanel", "wait 1.5");
        // These are called directly rather than through commands. The waits then let the look move
        // the rig under CameraPoint1.
        pov.ShowScreenSpaceUI(false);
        pov.LookTowardsTheDoor();
        Play("wait 1.5");
        Assert.False(Active("ScreenSpaceUI"));
        Assert.Equal("CameraPoint1", Parent("CameraRig"));

        pov.SinkDownAnimation();
        // The sink plays the SinkFall clip and ends with the rig pitched 40 degrees about x.
        Assert.Contains("plays SinkFall", Play("wait 4.5"));
        Assert.Equal(40f, rig.localRotation.eulerAngles.x, 1);

        // The expected end point is taken before the dolly starts: 0.9 units behind the rig along
        // the camera's current forward.
        Vector3 backed = rig.position + Room.Find("Camera").transform.forward * -0.9f;
        pov.StartDollyZoom();
        Play("wait 7.5");
        Assert.Equal(30f, Room.Find("Camera").GetComponent<Camera>().fieldOfView);
        // Positions are compared through ToString, which rounds each axis to two decimals, so
        // small float errors from the move do not fail the test.
        Assert.Equal(backed.ToString(), rig.position.ToString());
    }

    [Fact]
    public void ItemsAreCollectedOnlyOnceTheToolboxReleasesThem()
    {
        // Before the toolbox is opened, clicking the Screwdriver adds nothing and leaves it in
        // place.
        Assert.DoesNotContain("added", Play("click Screwdriver"));
        Assert.True(Active("Screwdriver"));

        string printed = Play(toolbox);
        Assert.Contains("Item Screwdriver added", printed);
        Assert.Contains("Item Wrench added", printed);
        Assert.False(Active("Screwdriver"));
        Assert.Contains("Item Wrench selected", Play("select Wrench"));
        // Selecting an item not held prints nothing and keeps Wrench selected.
        Assert.Empty(Play("select Fuse"));
        Assert.Equal("Wrench", Inventory.Instance.GetSelectedItem().name);
    }

    [Fact]
    public void AToolboxOpenByDefaultReleasesItsContentAtStart()
    {
        // The spare toolbox is built while inactive. In the stub, AddComponent runs Awake and
        // OnEnable only on live objects, so the Toolbox starts only at SetActive(true), after all
        // its settings are given.
        GameObject go = Room.Make("SpareToolbox", null);
        go.SetActive(false);
        Collectable spare = Room.Add<Collectable>(Room.Make("Spare", Room.Make("SpareContent", go)));
        Room.Add<Toolbox>(go, "releasableContent", Room.Find("SpareContent"), "topPart", Room.Make("SpareLid", go).transform, "interactiveAreaToOpen", Room.Make("SpareLatch", go), "openByDefault", true);
        go.SetActive(true);
        // The content is not yet collectable right after activation. It becomes collectable after
        // one 0.1-second wait, so the release happens on a later update, not during activation.
        Assert.False(spare.isCollectable);
        Play("wait 0.1");
        Assert.True(spare.isCollectable);
    }

    [Fact]
    public void EveryScrewSpinsOutWithTheScrewdriverAndThePanelReleasesItsContent()
    {
        Play(toolbox);
        // With the Wrench selected, the screw stays in.
        Play("click ScrewdriverPanel", "wait 1.5", "select Wrench", "click Screw1", "wait 1");
        Assert.True(Active("Screw1"));

        // Three screws out still leave the plate on and the fuse slot hidden. The fourth one
        // finishes the panel.
        Play("select Screwdriver", "click Screw1", "click Screw2", "click Screw3", "wait 1");
        Assert.False(Active("Screw1"));
        Assert.True(Active("ScrewdriverPlate"));
        Assert.False(Active("FuseSlot"));

        string printed = Play("click Screw4", "wait 1.5");
        Assert.False(Active("ScrewdriverPlate"));
        Assert.True(Active("FuseSlot"));
        // The Screwdriver leaves the inventory once the panel is done.
        Assert.Contains("Item Screwdriver removed", printed);
        Assert.Contains("Item FloorButton0 added", Play("click FloorButton0"));
    }

    [Fact]
    public void TheWrenchTakesTheBoltsOffAndTheFuseGoesIntoItsHolder()
    {
        Play(toolbox, screwPanel);
        // No item is selected here, and the bolt stays.
        Play("click WindowCover", "wait 1.5", "click Bolt1", "wait 1");
        Assert.True(Active("Bolt1"));

        string printed = Play(window);
        Assert.False(Active("WindowPlate"));
        Assert.Contains("Item Wrench removed", printed);
        Assert.Contains("Item Fuse added", printed);

        // The fuse goes into the slot behind the screwdriver panel opened earlier, and doing so
        // raises the FuseInserted event.
        printed = Play("click ScrewdriverPanel", "wait 1.5", "select Fuse", "click FuseSlot");
        Assert.True(Active("InsertedFuse"));
        Assert.Contains("Event FuseInserted raised", printed);
    }

    [Fact]
    public void OnlyButtonsZeroFiveAndSevenOpenTheBox()
    {
        // The box behaves as if each button toggles. After 0, 5, 1 and 7 the pressed set is wrong,
        // and FloorButton9 cannot be taken yet. The second click on 1 below leaves 0, 5 and 7,
        // which opens it.
        Assert.DoesNotContain("trigger Open", Play("click ButtonsBox", "wait 1.5", "click BoxButton0", "click BoxButton5", "click BoxButton1", "click BoxButton7"));
        Assert.DoesNotContain("added", Play("click FloorButton9"));

        Assert.Contains("Animator ButtonsBox: trigger Open", Play("click BoxButton1"));
        Assert.Contains("Item FloorButton9 added", Play("click FloorButton9"));
        // Once open, clicking another button prints nothing naming a box button.
        Assert.DoesNotContain("BoxButton", Play("click BoxButton2"));
    }

    [Fact]
    public void ARaiseReachesOnlyEnabledListeners()
    {
        GameEventListener listener = Room.Find("ButtonsBox").GetComponent<GameEventListener>();
        // The disabled listener gets no raise for the right code. Re-enabled, it hears the raise
        // when pressing 1 twice returns to the same code.
        listener.enabled = false;
        Assert.DoesNotContain("trigger Open", Play("click ButtonsBox", "wait 1.5", "click BoxButton0", "click BoxButton5", "click BoxButton7"));

        listener.enabled = true;
        Assert.Contains("trigger Open", Play("click BoxButton1", "click BoxButton1"));
    }

    [Fact]
    public void ThePanelIsRepairedWithTheMissingButtonsButStaysUnpowered()
    {
        Play(toolbox, screwPanel, box);
        string printed = Play("click ElevatorPanel", "wait 1.5", "click PanelRepairArea", "select Wrench", "click PanelRepairArea", "select FloorButton0", "click PanelRepairArea");
        // Splitting on the phrase gives one more piece than it occurs, so 2 means exactly one
        // repair. The empty-handed and Wrench clicks repair nothing.
        Assert.Equal(2, printed.Split("plays Repair").Length);
        Assert.True(Active("Floor0Visuals"));
        Assert.False(Active("Floor1"));

        Play("select FloorButton9", "click PanelRepairArea");
        Assert.False(Active("PanelRepairArea"));
        // With both buttons fixed but no fuse, a floor click only prompts, and the elevator stays
        // at y 12.
        printed = Play("click Floor1", "wait 3.5");
        Assert.Contains("Prompt: The panel has no power.", printed);
        Assert.Equal(12f, Room.Find("Elevator").transform.position.y);
    }

    [Fact]
    public void OneItemRepairsOnlyOneOfTheButtonsThatTakeIt()
    {
        Play(toolbox, screwPanel, box, new[] { "click ElevatorPanel", "wait 1.5", "select FloorButton0" });
        ItemDataSO spare = Inventory.Instance.GetSelectedItem();
        // PanelButton9 is made to take the same FloorButton0 item, and a second copy is added. A
        // single click then repairs only one button, and the second copy repairs the other.
        Engine.SetField(Room.Find("PanelButton9").GetComponent<ElevatorControllerPanelButton>(), "itemToSolve", spare);
        Inventory.Instance.AddItem(spare);

        Assert.Equal(2, Play("click PanelRepairArea").Split("plays Repair").Length);
        Assert.False(Active("Floor9Visuals"));
        Play("select FloorButton0", "click PanelRepairArea");
        Assert.True(Active("Floor9Visuals"));
        Assert.False(Active("PanelRepairArea"));
    }

    [Fact]
    public void ThePoweredPanelRidesTheElevatorAndTheCodeActivatesTheFinalFloor()
    {
        // Every puzzle is solved and the fuse fitted before the elevator is used. The extra Back
        // is needed because repair does not end with one.
        Play(toolbox, screwPanel, box, repair, new[] { "click Back", "wait 1.5" }, window);
        Play("click ScrewdriverPanel", "wait 1.5", "select Fuse", "click FuseSlot", "click Back", "wait 1.5", "click ElevatorPanel", "wait 1.5");
        Play("click Floor1", "wait 1", "click Floor9", "wait 2.5");
        // Compared to three decimal places, since the ride ends on a float position.
        Assert.Equal(3f, Room.Find("Elevator").transform.position.y, 3);
        Assert.True(Active("Floor1Light"));

        // Pressing Floor2 after Floor1 and Floor9 turns the Floor1 light off again.
        Play("click Floor2", "wait 1.5");
        Assert.False(Active("Floor1Light"));

        Play("click Floor1", "wait 1.5", "click Floor9", "wait 8.5");
        Assert.True(Active("Floor1Light") && Active("Floor9Light"));
        // After Floor3 and Floor6, Floor1Light stays off at every step, while Floor0Light blinks.
        // It only has to be seen on at least once in the ten 0.1-second steps.
        Play("click Floor3", "wait 6.5", "click Floor6", "wait 8");
        bool flashed = false;
        for (int i = 0; i < 10; i++)
        {
            Play("wait 0.1");
            flashed |= Active("Floor0Light");
            Assert.False(Active("Floor1Light"));
        }
        Assert.True(flashed);

        // Pressing Floor0 then hides the screen-space UI within 6.5 seconds.
        Play("click Floor0", "wait 6.5");
        Assert.False(Active("ScreenSpaceUI"));
    }

    [Fact]
    public void EachFogPartShowsOrPlaysOnItsOwnCallAndTheSoundFades()
    {
        PurpleFog fog = Room.Find("PurpleFog").GetComponent<PurpleFog>();
        // Each fog call acts alone. Showing the ground fog does not start its sound, and playing
        // the walls sound does not show the walls fog.
        fog.ShowFogAtGround();
        fog.PlayFogAtWallsSound();
        Assert.True(Active("FogAtGround") && Room.Find("FogAtWallsSound").GetComponent<AudioSource>().isPlaying);
        Assert.False(Active("FogAtGroundSound") || Active("FogAtWalls"));

        fog.PlayFogAtGroundSound();
        fog.ShowFogAtWalls();
        // Both sources fade to volume 0 within 2.1 seconds.
        fog.FadeOutSound();
        Play("wait 2.1");
        Assert.Equal(0f, Room.Find("FogAtGroundSound").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, Room.Find("FogAtWallsSound").GetComponent<AudioSource>().volume);

        // Stopping the visuals hides both fog objects but leaves the sound objects active.
        fog.StopVisuals();
        Assert.False(Active("FogAtGround") || Active("FogAtWalls"));
        Assert.True(Active("FogAtWallsSound"));
    }

    [Fact]
    public void TheBackKeyWorksOnlyWhileCustomInputEventsIsEnabled()
    {
        Play("click Toolbox", "wait 1.5", "key <Keyboard>/escape", "wait 1.5");
        Assert.Equal("CameraPoint2", Parent("CameraRig"));

        // Setting enabled to false runs the component's OnDisable through the Behaviour stub's
        // setter. After that, the escape key leaves the rig at ToolboxView.
        Room.Find("Input").GetComponent<CustomInputEvents>().enabled = false;
        Play("click Toolbox", "wait 1.5", "key <Keyboard>/escape", "wait 1.5");
        Assert.Equal("ToolboxView", Parent("CameraRig"));
    }
}
