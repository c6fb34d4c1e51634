/*
 * Builds the MainMenu and Game scenes in code for the host. Each scene method makes GameObjects
 * through small helpers, adds components, and fills inspector fields by hand once the objects they
 * point to exist. Register stores the two builders in order. Objects set inactive during a build,
 * such as the car selection screen and every level, stay asleep after the load, because the host
 * wakes only active objects once the build ends. The road runs along z at x 0, and the HUD sits
 * far off at x 1000.
 */
using UnityEngine;

/// <summary>
/// The two scenes, built in code with the objects, names, tags, components and inspector fields
/// that the scripts look up. Art is left out: sprites are blank and captions are empty texts. Every
/// stop lies on one straight road ahead of the taxi, so a level is driven with the Vertical axis.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every button in both scenes shares these two sprites, and only the name tells normal from
    /// pressed.
    /// </summary>
    static readonly Sprite Normal = new Sprite { name = "normal", rect = new Rect(0, 0, 64, 64), textureRect = new Rect(0, 0, 64, 64) };
    static readonly Sprite Pressed = new Sprite { name = "pressed", rect = new Rect(0, 0, 64, 64), textureRect = new Rect(0, 0, 64, 64) };

    // Stops of the road, as z ahead of the taxi.
    static readonly float[] PickZ = { 20, 50, 80 };
    /// <summary>
    /// A level can use at most three picks and two drops. A fourth pick step or a third drop step
    /// in the table below runs past these arrays and throws IndexOutOfRangeException.
    /// </summary>
    static readonly float[] DropZ = { 35, 65 };
    static readonly float[] PumpZ = { 100, 110 };
    /// <summary>
    /// These are single values: Group's params argument wraps each one into a one-element array,
    /// which gives one station.
    /// </summary>
    const float RepairZ = 125, MallZ = 140, HospitalZ = 155;

    public static void Register()
    {
        // Registration order fixes the index, so MainMenu is 0 and Game is 1. CarSelection loads
        // Game by name.
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("Game", Game);
    }

    static void MainMenu()
    {
        var hud = Hud();
        // CarSelection.Start finds this object by its exact name to play the button sound, so the
        // name must not change.
        Make("ButtonSoundObject").AddComponent<AudioSource>();
        var switcher = Make("SceneSwitcher").AddComponent<SceneSwitcher>();

        var menu = Make("MainMenu", hud);
        menu.AddComponent<MainMenuScript>();
        Make("Logo", menu.transform, 0, 3).transform.localScale = new Vector3(0.3f, 0.3f, 1);
        Button("PlayButton", menu.transform, 0, 0, 0.3f);
        Button("MoreButton", menu.transform, -4, -3);
        Button("FeedbackButton", menu.transform, -2, -3);
        Button("RemoveAdsButton", menu.transform, 2, -3);
        Button("RestoreButton", menu.transform, 4, -3);

        var cars = Make("CarSelection", hud);
        var modes = cars.AddComponent<ModeSelection>();
        // ModeSelection and CarSelection sit on the same object and get their buttons as fields
        // rather than by lookup.
        modes.CareerModeButton = Button("CareerModeButton", cars.transform, -2, 0).gameObject;
        modes.FreeModeButton = Button("FreeModeButton", cars.transform, 2, 0).gameObject;
        modes.BackButton = Button("BackButton", cars.transform, -6, -4).gameObject;
        cars.AddComponent<CarSelection>().StartButton = Button("StartButton", cars.transform, 6, -4).gameObject;
        // It is hidden during the build, so the load wakes none of its behaviours until
        // SceneSwitcher shows it.
        cars.SetActive(false);

        // These are set last, once both screens exist.
        switcher.MainMenuScene = menu;
        switcher.CarSelectionScene = cars;
    }

    static void Game()
    {
        // It is placed 10 behind and 5 above the taxi's start, which matches SmoothFollowCSharp's
        // default distance and height, so the first frames begin with the camera already in place.
        var view = Make("Main Camera", null, 0, 5, -10);
        view.tag = "MainCamera";
        view.AddComponent<Camera>();
        var follow = view.AddComponent<SmoothFollowCSharp>();
        Make("Map HUD Camera").AddComponent<Camera>();
        var hud = Hud().transform;

        Text("LevelNo", hud, -6, 4.5f);
        Text("text_gametime", hud, 0, 4.5f);
        Text("text_gamecash", hud, 3, 4.5f);
        Button("PauseButton", hud, 6.5f, 4);
        // It is left empty. CarDriving finds it by name in Awake and reads the axes only while it
        // is active.
        Make("Controller", hud);
        Make("Black", hud, 0, 0, 1).AddComponent<SpriteRenderer>();

        var pause = Make("PauseDialog", hud).AddComponent<PauseDialog>();
        pause.ResumeButton = Button("ResumeButton", pause.transform, -4, 1);
        pause.HomeButton = Button("HomeButton", pause.transform, -2, 1);
        pause.RestartButton = Button("RestartButton", pause.transform, 0, 1);

        var over = Make("GameOverDialog", hud).AddComponent<GameOverDialog>();
        // The dialog's HomeButton field is the object named MenuButton, so a click command must
        // use that name.
        over.HomeButton = Button("MenuButton", over.transform, -4, -2);
        // The pause and game-over dialogs each hold a RestartButton, so the name alone does not
        // tell the two apart.
        over.RestartButton = Button("RestartButton", over.transform, -2, -2);
        over.NextButton = Button("NextButton", over.transform, 0, -2);
        Text("caption_failed", over.transform, 0, 3);
        Text("caption_levelcomplete", over.transform, 0, 3);
        over.time = Text("text_time", over.transform, -2, 0);
        over.cash = Text("text_cash", over.transform, 0, 0);
        over.total_cash = Text("text_totalcash", over.transform, 2, 0);
        Text("timeupObject", hud, 0, 2);

        var rate = Make("RateUsDialog", hud).AddComponent<RateUsDialog>();
        // RateUsDialog.Start looks these up again by child name, so the names must stay exactly as
        // they are.
        rate.RateUsButton = Button("RateUsButton", rate.transform, 3, -3.5f);
        rate.RateLaterButton = Button("RateLaterButton", rate.transform, 5, -3.5f);

        var objective = Make("ObjectiveDialog", hud).AddComponent<ObjectiveDialog>();
        objective.CrossButton = Button("CrossButton", objective.transform, 5, 2.5f);
        objective.text_objective = Text("text_objective", objective.transform, 0, 0);

        var mission = Make("MissionStatDialog", hud).AddComponent<MissionStatDialog>();
        mission.objectiveSoundClip = new AudioClip { name = "objective" };
        var current = Make("CurrentObjectiveSprite", mission.transform, 0, 2).transform;
        Text("text_caption", current, 0, 0.5f).text = "Current Objective";
        Text("text_current", current, 0, 0);
        var next = Make("NextObjectiveSprite", mission.transform, 0, 0).transform;
        Text("text_caption", next, 0, 0.5f).text = "Next Objective";
        Text("text_next", next, 0, 0);
        Make("ObjectiveTick", hud, -3, 2);

        Make("Timer").AddComponent<Timer>();

        Group("PetrolPumps", 3, "PetrolPump", PumpZ);
        Group("RepairShops", 4, "RepairShop", RepairZ);
        Group("ShoppingMalls", 5, "ShoppingMall", MallZ);
        Group("Hospitals", 6, "Hospital", HospitalZ);

        var levels = Make("Objectives");
        levels.AddComponent<Objectives>();
        // Each row lists one level's steps by tagging number, and row n becomes LevelN.
        int[][] steps =
        {
            new[] { 1 }, new[] { 1, 2 }, new[] { 1, 3, 2 }, new[] { 1, 5 }, new[] { 1, 3, 5 },
            new[] { 1, 5, 3 }, new[] { 1, 3, 2 }, new[] { 3, 1, 2 }, new[] { 1, 2, 3, 1, 2 }, new[] { 3, 1, 2 },
            new[] { 4, 1, 2 }, new[] { 4, 3, 1, 2 }, new[] { 1, 6, 1, 5 }, new[] { 1, 3, 5, 4, 3 }, new[] { 1, 2, 3, 1, 5, 1, 6 }
        };
        for (int level = 0; level < steps.Length; level++)
        {
            var child = Make("Level" + (level + 1), levels.transform);
            child.AddComponent<PickPoint>();
            int picks = 0, drops = 0;
            // Only steps 1 and 2 make a stop under the level, numbered from 1 in the order they
            // appear. Steps 3 to 6 add nothing here; their numbers match the tagging of the shared
            // groups built above.
            foreach (int step in steps[level])
            {
                if (step == 1)
                {
                    // picks++ runs after the read, so the nth pick step takes PickZ[n-1], and a
                    // level's first pick is always at z 20.
                    var pick = Stop("PickPoint" + (picks + 1), child.transform, 1, PickZ[picks++]);
                    // The passenger is a child of the stop, so it stands 4 units to the side of
                    // it.
                    var passenger = Make("Passenger", pick.transform, 4, 0);
                    passenger.AddComponent<Animation>();
                    passenger.AddComponent<Passenger>();
                }
                else if (step == 2)
                {
                    Stop("DropPoint" + (drops + 1), child.transform, 2, DropZ[drops++]);
                }
            }

            // Every level is built inactive, so the load wakes none of their PickPoints until one
            // is activated.
            child.SetActive(false);
        }

        var taxi = Make("Taxi");
        taxi.tag = "Car";
        // Physics.Step counts a collider as a moving body when a Rigidbody sits on it or on any
        // parent, so this one on the root covers the child CarCollider.
        taxi.AddComponent<Game>();
        taxi.AddComponent<CarDriving>();
        taxi.AddComponent<Rigidbody>();
        var body = Make("CarCollider", taxi.transform);
        body.tag = "CarCollider";
        // BasePoint reacts only to the CarCollider tag. Against the stops' triggers, which are 4
        // deep, overlap starts when the centres are less than 4 apart along z. For example, the
        // taxi at z 17 spans 15 to 19 and meets a pick at 20, which spans 18 to 22.
        body.AddComponent<BoxCollider>().size = new Vector3(2, 6, 4);
        Make("Arrow", taxi.transform, 0, 3).AddComponent<Arrow>();
        // The target is set only after the taxi exists; until then SmoothFollowCSharp returns
        // early because its target is null.
        follow.target = taxi.transform;
    }

    /// <summary>The HUD camera and the root of the screen's objects, far from the road.</summary>
    static GameObject Hud()
    {
        // The HUD camera sits at x 1000 and looks along +z. Its view is about 15 units wide at
        // orthographicSize 5 on a 960 by 640 screen, so both the view and its click rays stay
        // clear of the road at x 0.
        var camera = Make("HUD Camera", null, 1000, 0, -10);
        camera.tag = "HUDCamera";
        camera.AddComponent<Camera>();
        return Make("HUD", null, 1000, 0);
    }

    /// <summary>A group of stations: the group and each station carry the tagging, the stations
    /// a trigger, and petrol stations a pumpPoint where the taxi is set.</summary>
    static void Group(string name, int tagging, string station, params float[] z)
    {
        var group = Make(name);
        group.AddComponent<BasePoint>().tagging = tagging;
        for (int i = 0; i < z.Length; i++)
        {
            var stop = Stop(station + (i + 1), group.transform, tagging, z[i]);
            if (tagging == 3)
            {
                // The pump point sits two units further along z than its pump.
                Make("pumpPoint", stop.transform, 0, 0, 2);
            }
        }
    }

    static GameObject Stop(string name, Transform parent, int tagging, float z)
    {
        var stop = Make(name, parent, 0, 0, z);
        stop.AddComponent<BasePoint>().tagging = tagging;
        var trigger = stop.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(4, 6, 4);
        return stop;
    }

    static GameObject Make(string name, Object parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // parent may be a GameObject, a Transform, or null for a root object; any other Object
        // fails the cast.
        go.transform.parent = parent is GameObject p ? p.transform : (Transform)parent;
        // The position is local, so x, y and z are offsets from the parent.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static TextMesh Text(string name, Transform parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<TextMesh>();
    }

    static DialogButton Button(string name, Object parent, float x, float y, float scale = 1)
    {
        var go = Make(name, parent, x, y);
        go.transform.localScale = new Vector3(scale, scale, 1);
        go.AddComponent<SpriteRenderer>().sprite = Normal;
        // Dividing by scale keeps the world box 1 by 1. The PlayButton at scale 0.3 gets a size of
        // 3.33, which the scale brings back to 1.
        go.AddComponent<BoxCollider>().size = new Vector3(1 / scale, 1 / scale, 1);
        var button = go.AddComponent<DialogButton>();
        button.hasTexture = true;
        button.texture1 = Normal;
        button.texture2 = Pressed;
        return button;
    }
}
