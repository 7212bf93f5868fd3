/*
 * Assembles the whole game scene in code. It starts with the shared services and the canvas GUI
 * groups, then the GameManager and BotController. Missions, timers and screens follow, then the
 * car GUI and one truck per MenuScene.Fleet entry, each vehicle's special rig, the trigger zones,
 * the level objects, trees, world helpers and the debug overlay. Later steps look up trucks by
 * CarType and read fields filled earlier, so the order of sections matters. Every collected
 * reference is handed to the GameManager at the end.
 */
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using static Build;

/// <summary>
/// The game scene: the mission zone and points, the fleet, the GUI, the zones and triggers, the
/// cranes and harvester, the world helpers and the debug overlay.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // Services runs first so progress, the ad object and the audio manager exist before
        // anything else is built.
        MenuScene.Services();
        GameObject canvas = Obj("Canvas");
        GameObject gameGUI = Obj("GameGUI", canvas);
        // CommonGUI and CarGUI start inactive. Their buttons cannot be clicked until something
        // activates the group.
        GameObject commonGUI = Obj("CommonGUI", canvas, false);
        GameObject carGUI = Obj("CarGUI", canvas, false);
        GameObject manager = Obj("GameManager");
        GameManager gm = Add<GameManager>(manager);
        BotController bots = Add<BotController>(manager);

        // Mission points, the zone, the task table and the timers.
        GameObject points = Obj("MissionPoints");
        // Eight points are placed at (i*100, 0, i*10). For example, Point 3 sits at (300,0,30),
        // which is where the Marker zone is placed further down.
        for (int i = 1; i <= 8; i++)
        {
            Obj("Point " + i, points, new Vector3(i * 100, 0, i * 10));
        }
        // The Flag is a root object that starts inactive, and MissionaPoints receives it together
        // with the point name "3".
        MissionaPoints mp = Add<MissionaPoints>(points, m => { m.Point = "3"; m.GO = Obj("Flag", null, false); });
        GameObject zone = Obj("Zone");
        Add<FinishMission>(zone);
        TaskController tc = Add<TaskController>(zone);
        GameObject message = Obj("Message", canvas, false);
        Label(message, "Text");
        TextManager textManager = Add<TextManager>(Obj("TextManager"), t => Wire(t, "textObject", message));
        Timer timer = Add<Timer>(Obj("Timer", canvas), t =>
        {
            // The timer's text and icon are parented to the canvas itself, not to the Timer
            // object.
            t.timerText = Label(canvas, "TimerText");
            t.timerObj = Obj("TimerIcon", canvas);
        });
        Add<StoryTimer>(Obj("StoryTimer", canvas), t =>
        {
            t.timerText = Label(canvas, "StoryTimerText");
            t.timerObj = Obj("StoryTimerIcon", canvas);
            // The two lists are paired by index: level 3 goes with 120 and level 11 goes with 180.
            t.levels = new List<int> { 3, 11 };
            t.time = new List<float> { 120, 180 };
        });
        GameObject winScreen = Obj("WinScreen", canvas, false);
        WinScreen win = Add<WinScreen>(winScreen, w =>
        {
            w.money = Label(winScreen, "Reward");
            w.anim = Add<Animator>(winScreen);
        });
        GameObject loseScreen = Obj("LoseScreen", canvas, false);
        GameObject lostLog = Obj("LostLog", loseScreen, false);
        Label(lostLog, "Text", "You lost a log");
        // The task controller gets its screens, texts, points and timer before the parse menus
        // run.
        tc.win_screen = win;
        tc.lose_screen = loseScreen;
        tc.textManager = textManager;
        tc.gameGUI = gameGUI;
        tc.MP = mp;
        tc.timer = timer;
        // The designer's parse in the editor: each table in turn, then the descriptions.
        tc.missions = Table("story.csv");
        ContextMenu(zone, "Parse Story Missions");
        tc.missions = Table("career.csv");
        ContextMenu(zone, "Parse Career Missions");
        tc.Description = Table("descriptions.csv");
        ContextMenu(zone, "Parse Description");

        // The camera, the popup pool and the loading screen.
        GameObject cameraObject = Obj("Camera", null, true, "MainCamera");
        Add<Camera>(cameraObject);
        Add<RCCCarCamera>(cameraObject);
        GameObject pool = Obj("Pool");
        GameObject popup = Obj("Popup", pool);
        // The popup template stays inactive under Popup, and the MonoPull on Pool is the pool
        // handed to the GameManager.
        GameObject template = Obj("PopupTemplate", popup, false);
        Add<MeshRenderer>(template);
        // The TextMesh is added to the same template object, and each popup lives for 1.5 with
        // speed 1.
        Add<InGamePopup>(template, p => { p.text = Add<TextMesh>(template); p.TTL = 1.5f; p.speed = 1; });
        MonoPull pull = Add<MonoPull>(pool);
        GameObject loading = Obj("Loading", canvas, false);
        LoadingScreen loadingScreen = Add<LoadingScreen>(loading, l => l.progress = Add<Slider>(Obj("Progress", loading)));
        // Each button that loads a scene also shows the loading screen.
        foreach (GameObject screen in new[] { winScreen, loseScreen })
        {
            Button(screen, "Next", () => { loading.SetActive(true); gm.NextLevel(); }, screen == winScreen);
            Button(screen, "Menu", () => { loading.SetActive(true); gm.Menu(); });
            Button(screen, "Restart", () => { loading.SetActive(true); gm.Restart(); });
        }

        // The GUI's buttons.
        GameObject lights = Obj("Lights", commonGUI);
        HeadLights headLights = Add<HeadLights>(lights);
        // The button is added straight to the Lights object so that clicking it toggles the
        // HeadLights on the same object.
        Add<Button>(lights).onClick.AddListener(() => headLights.ChangeLight());
        gm.moneyText = Label(canvas, "Gold");
        Button(commonGUI, "Pause", gm.Pause);
        Button(commonGUI, "Play", gm.Play);
        Button(commonGUI, "Restart", () => { loading.SetActive(true); gm.Restart(); });
        Button(commonGUI, "Menu", () => { loading.SetActive(true); gm.Menu(); });
        for (int i = 1; i <= 3; i++)
        {
            // The copy is needed because a C# for loop shares one variable across iterations.
            // Without it, all three lambdas would call SetStereringType(4).
            int type = i;
            Button(commonGUI, "Steering" + i, () => gm.SetStereringType(type));
        }
        // Each On/Off pair calls the same method. The On button starts inactive and the Off button
        // active, so only one of each pair shows at first.
        gm.diffLockOnButton = Button(carGUI, "DiffLockOn", gm.DiffLock, false).gameObject;
        gm.diffLockOffButton = Button(carGUI, "DiffLockOff", gm.DiffLock).gameObject;
        gm.lowOnButton = Button(carGUI, "LowOn", gm.LowGear, false).gameObject;
        gm.lowOffButton = Button(carGUI, "LowOff", gm.LowGear).gameObject;
        // The log-switch button is created without a click handler; the GameManager only gets a
        // reference to it.
        gm.loggingTruckSwitchButton = Button(carGUI, "LogSwitch");
        GameObject towGear = Obj("TowGear", carGUI);
        Add<TowGear>(towGear, t =>
        {
            t.gearBoxButton = Add<Button>(towGear);
            t.gearBoxScrollbar = Add<Scrollbar>(Obj("GearBox", towGear));
        });
        GameObject horn = Obj("Horn", carGUI);
        Sound(horn, "horn", true);
        Add<HornButton>(horn);
        Button attach = Button(carGUI, "Attach");
        Label(attach.gameObject, "Text", "ATTACH");
        GameObject tow = Obj("Tow", carGUI);
        Add<Button>(tow);
        Add<RCCUIDashboardButton>(tow);
        Button saw = Button(carGUI, "Saw");
        // WinchClose only logs when clicked, and it is handed to the ObjectBreaker further down.
        Button winchClose = Button(carGUI, "WinchClose", () => Debug.Log("Winch closed"));
        GameObject craneScroll = Obj("CraneScroll", carGUI);
        Add<Scrollbar>(craneScroll);
        Add<LoggingTruckManipulatorScrollbar>(craneScroll);

        // The fleet, each truck where the scene placed it, tagged Player.
        GameObject carsRoot = Obj("Cars");
        List<Light> headlights = new List<Light>();
        // Truck i is placed at (-20*i, 0, -50), so UAZ at index 0 stands at (0,0,-50) and
        // KRAZ_Tilt at (-20,0,-50). Each truck adds one light to headlights, giving eight lights
        // for the HeadLights button.
        CarView[] cars = MenuScene.Fleet.Select((type, i) => Truck(carsRoot, type, new Vector3(-20 * i, 0, -50), headlights)).ToArray();
        headLights.lights = headlights.ToArray();
        // First throws InvalidOperationException if Fleet lacks the type, which would stop the
        // build at this point.
        CarView maz = cars.First(c => c.type == CarType.MAZ_Timber);
        // The MAZ bed holds logs carrying Log components, while the KAMAZ bed holds plain barrels.
        maz.logs = Cargo(maz.gameObject, "Logs", "Log", true);
        CarView kamaz = cars.First(c => c.type == CarType.KAMAZ_FuelTruck);
        kamaz.barrels = Cargo(kamaz.gameObject, "Barrels", "Barrel", false);

        // The logging truck's crane, turned by the joystick axes.
        GameObject loader = cars.First(c => c.type == CarType.KRAZ_Loader).gameObject;
        // The manipulator sits on the truck itself. Crane then builds the joint hierarchy under
        // the truck and wires it into the component by field name.
        LoggingTruckManipulator crane = Add<LoggingTruckManipulator>(loader);
        Crane(loader, "Crane", crane);
        crane.sensitivity = 1;
        // Sound adds a new looping AudioSource to the truck, separate from any source the car
        // already has.
        crane.hydSound = Sound(loader, "hydraulic", true);
        Button(carGUI, "CraneRelease", crane.ReleaseAll);
        Button(carGUI, "CraneUp", crane.ReleaseUp);

        // The timber truck: crane, harvester hands and saw, and the breaker at its front.
        GameObject timber = cars.First(c => c.type == CarType.Kirovets_Timber).gameObject;
        TimberTruckManipulator timberCrane = Add<TimberTruckManipulator>(timber);
        Crane(timber, "TimberCrane", timberCrane);
        timberCrane.sensitivity = 1;
        timberCrane.hydSound = Sound(timber, "hydraulic", true);
        Button(carGUI, "TimberRelease", timberCrane.ReleaseAll);
        Button(carGUI, "TimberUp", timberCrane.ReleaseUp);
        // The same root container receives trees from both the harvester and the forest, at the
        // TreesKostil line below.
        GameObject treesContainer = Obj("TreesContainer");
        GameObject head = Obj("Harvester", timber);
        HarvesterHandHandler handler = Add<HarvesterHandHandler>(head, h =>
        {
            h.hands = new[] { Hand(head, "HandLeft"), Hand(head, "HandRight") };
            h.buttonSaw = saw;
            h.treesContainer = treesContainer.transform;
        });
        // The saw button was created earlier in the car GUI. Only here is it connected to the
        // harvester handler that also holds it as buttonSaw.
        saw.onClick.AddListener(handler.ButtonSawClicked);
        GameObject breaker = Obj("Breaker", timber);
        Add<BoxCollider>(breaker);
        Add<ObjectBreaker>(breaker, b => b.winchButtonClose = winchClose);

        // The evacuator: tow tips, the hitch, the tow and attach buttons.
        GameObject evacuator = cars.First(c => c.type == CarType.Evacuator).gameObject;
        Add<Evacuator>(evacuator);
        Add<PlayerAnimSounds>(evacuator);
        TowController towController = Add<TowController>(evacuator, t =>
        {
            t.carHand = Obj("CarHand", evacuator);
            t.attachCar = attach;
            t.towTipLeft = Add<Tow>(Obj("TipLeft", evacuator));
            t.towTipRight = Add<Tow>(Obj("TipRight", evacuator));
            // Both tow tips get colliders next to their Tow components, and towObject and timer
            // are set through Wire.
            Add<BoxCollider>(t.towTipLeft.gameObject);
            Add<BoxCollider>(t.towTipRight.gameObject);
            Wire(t, "towObject", tow);
            Wire(t, "timer", timer);
        });
        attach.onClick.AddListener(towController.ClickedAttach);

        // Cars to tow and the trailers that evacuation tasks join.
        Add<KostilBody>(Towable("EvacuatedUAZ", new Vector3(30, 0, 30)));
        Add<KostilBody>(Towable("EvacuatedKAMAZ", new Vector3(40, 0, 30)));
        GameObject ural = Towable("FullUral", new Vector3(50, 0, 30));
        GameObject trailer = Obj("Trailer", cars.First(c => c.type == CarType.KAMAZ_Trailer).gameObject);
        Add<TimberTruckKostilBody>(trailer, k =>
        {
            k.SelfRigidbody = Add<Rigidbody>(trailer);
            k.isTrailer = true;
            // The trailer's parent is the KAMAZ_Trailer truck, which Truck gave a Rigidbody, so
            // the truck's body is linked alongside the trailer's own.
            k.carRigidbody = trailer.transform.parent.GetComponent<Rigidbody>();
        });
        Add<kostilBody>(ural, k => k.SelfRigidbody = ural.GetComponent<Rigidbody>());

        // Zones and triggers.
        Zone<GameOver>("Cliff", new Vector3(0, -10, 200));
        Zone<LoseTrigger>("Water", new Vector3(0, -5, 300));
        Zone<DirtTrigger>("Mud", new Vector3(100, 0, 0));
        Zone<SnowTrigger>("Snow", new Vector3(200, 0, 0));
        // Zone adds a trigger BoxCollider first. Add<BoxCollider> then returns that same collider,
        // so Terrain, Checkpoint and TaskGiver each end up with a single trigger box.
        Zone<BoxCollider>("Terrain", Vector3.zero);
        // The Marker stands at (300,0,30), which is Point 3's position.
        GameObject marker = Zone<PlayerCloseToTarget>("Marker", new Vector3(300, 0, 30));
        Add<MeshRenderer>(marker);
        // The checkpoint's new target is an inactive root object at (500,0,50), assigned through
        // Wire.
        GameObject nextTarget = Obj("NextTarget", null, false);
        nextTarget.transform.position = new Vector3(500, 0, 50);
        Add<Checkpoint>(Zone<BoxCollider>("Checkpoint", new Vector3(400, 0, 40)), c => Wire(c, "newTarget", nextTarget.transform));
        // The task giver offers a UAZ task with a reward of 50.
        Add<TaskGiver>(Zone<BoxCollider>("TaskGiver", new Vector3(250, 0, 25)), t => t.task = new Task { carType = CarType.UAZ, reward = 50 });

        // The levels' own objects: a placeholder each, and the tow target of the towing level.
        GameObject storyLevels = Levels("StoryLevels", GameRegime.Story, tc);
        GameObject towTarget = Obj("TowTarget", null, false);
        towTarget.transform.position = new Vector3(600, 0, 60);
        // GetChild(10) is the eleventh child created by the Levels menus, and it throws if fewer
        // children exist.
        Add<SetNewTarget>(Obj("SetNewTarget", storyLevels.transform.GetChild(10).gameObject), s => Wire(s, "newTarget", towTarget.transform));
        Levels("CareerLevels", GameRegime.Career, tc);

        // Trees: the forest gets its logs at start; the birch can be cut; the grove can be broken.
        GameObject logPrefab = Obj("Log", null, true, "Tree");
        Add<BoxCollider>(logPrefab);
        Add<MeshRenderer>(logPrefab);
        Engine.MakeAsset(logPrefab);
        GameObject forest = Obj("Forest");
        GameObject pine = Obj("Pine", forest, new Vector3(10, 0, 80));
        Add<BoxCollider>(pine);
        Obj("Needles", pine);
        Add<TreesKostil>(forest, t => { t.treesContainer = treesContainer.transform; t.log = logPrefab; });
        GameObject birch = Obj("Birch", null, new Vector3(20, 0, 90));
        GameObject birchLog = Obj("BirchLog", birch, true, "Tree");
        Add<BoxCollider>(birchLog);
        // The birch log keeps its collider and Tree tag, but its renderer starts disabled.
        Add<MeshRenderer>(birchLog, r => r.enabled = false);
        Obj("Branches", birch);
        GameObject grove = Obj("Grove", null, new Vector3(30, 0, 90));
        Add<BoxCollider>(Obj("Oak", grove, true, "Tree"));
        Obj("Crown", grove);

        // World helpers.
        GameObject markers = Obj("MapMarkersParent");
        // The map mark is a child of the Ural, offset 10 units up.
        Add<MapMark>(Obj("UralMark", ural), m => m.Offset = new Vector3(0, 10, 0));
        GameObject mapLight = Obj("MapLight", null, false);
        Add<MapButton>(Button(canvas, "MapButton").gameObject, m =>
        {
            // The DayNight object is created inside the initializer, so it exists only through the
            // MapButton's DNC field.
            m.DNC = Add<DayNightController>(Obj("DayNight"));
            m.Light = mapLight;
        });
        GameObject rope = Obj("Rope");
        Add<LineRenderer>(rope);
        // The rope is drawn between the evacuator and the Ural transforms.
        Add<Rope>(rope, r => { r.startPosition = evacuator.transform; r.endPosition = ural.transform; });
        // The sign faces the camera, with an extra 180-degree yaw applied on top.
        Add<LookAt>(Obj("Sign", null, new Vector3(0, 5, 0)), l => { l.Target = cameraObject.transform; l.EulerOffset = new Vector3(0, 180, 0); });
        GameObject water = Obj("Lake", null, new Vector3(0, -1, 300));
        Material waterMaterial = new Material { name = "Water" };
        waterMaterial.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
        waterMaterial.SetFloat("_WaveScale", 0.1f);
        Add<MeshRenderer>(water, r => r.sharedMaterial = waterMaterial);
        Add<WaterBasic>(water);
        GameObject rainObject = Obj("Rain");
        // Rain starts at zero intensity, and the slider and toggle below reach it through
        // DemoScript2D.
        RainScript2D rain = Add<RainScript2D>(rainObject, r => { r.RainSound = Clip("rain", 10); r.RainIntensity = 0; });
        DemoScript2D demo = Add<DemoScript2D>(rainObject, d => d.RainScript = rain);
        Add<Slider>(Obj("RainSlider", canvas)).onValueChanged.AddListener(demo.RainSliderChanged);
        // isOn is set inside init before the listener is attached, so setting the initial value
        // does not call CollisionToggleChanged.
        Add<Toggle>(Obj("CollisionToggle", canvas), t => t.isOn = true).onValueChanged.AddListener(demo.CollisionToggleChanged);
        GameObject effect = Obj("Sparks", null, new Vector3(5, 1, 5));
        Add<ParticleSystem>(effect, p => p.duration = 1.5f);
        Add<CFX_AutoDestructShuriken>(effect);
        Add<CFX_InspectorHelp>(Obj("EffectHelp"), h => h.Locked = true);
        Add<LogDestroy>(Obj("WoodChip", null, new Vector3(20, 0, 91)));

        // The debug overlay of a development build.
        GameObject debug = Obj("Debug", canvas);
        // The info label and the mission field start inactive under the Debug overlay.
        Add<TestUI>(debug, t =>
        {
            t.Back = Obj("Back", debug);
            t.TestInfo = Label(debug, "Info", "", false);
            t.Mission = Add<InputField>(Obj("Mission", debug, false));
        });

        gm.botController = bots;
        gm.pull = pull;
        gm.winMenu = win;
        gm.taskController = tc;
        gm.lose_screen = loseScreen;
        gm.lostLogMessage = lostLog;
        gm.textManager = textManager;
        gm.commonGUI = commonGUI;
        gm.commonCarGUI = carGUI;
        gm.cars = cars;
        // cars[0] is the first entry of MenuScene.Fleet, the UAZ.
        gm.playerCar = cars[0];
        gm.LodadScreen = loadingScreen;
    }

    static CarView Truck(GameObject parent, CarType type, Vector3 position, List<Light> headlights)
    {
        // Each truck is named after its CarType and tagged Player, and CarView points back at the
        // same object.
        GameObject car = Obj(type.ToString(), parent, position, "Player");
        CarView view = Add<CarView>(car, v => { v.type = type; v.view = car; });
        Add<RCCCarControllerV2>(car);
        Add<Rigidbody>(car, r => r.mass = 3000);
        Add<BoxCollider>(car);
        Add<KostilBody>(car);
        // KRAZ_Loader gets LoggingTruckModification, Kirovets_Timber gets TimberTruckModification,
        // and every other type gets Modifications.
        if (type != CarType.KRAZ_Loader && type != CarType.Kirovets_Timber)
        {
            Add<Modifications>(car);
        }
        else if (type == CarType.KRAZ_Loader)
        {
            Add<LoggingTruckModification>(car);
        }
        else
        {
            Add<TimberTruckModification>(car);
        }
        GameObject dirt = Obj("DirtParticles", car);
        for (int i = 0; i < 3; i++)
        {
            // Three inactive looping dirt systems, Dirt0 to Dirt2, are created under
            // DirtParticles.
            Add<ParticleSystem>(Obj("Dirt" + i, dirt, false), p => p.loop = true);
        }
        headlights.Add(Add<Light>(Obj("HeadLight", car)));
        return view;
    }

    /// <summary>The cargo in the truck's bed, and the bed's triggers.</summary>
    static GameObject Cargo(GameObject truck, string name, string item, bool logs)
    {
        // The bed is a trigger collider that carries all three load triggers.
        GameObject bed = Obj("Bed", truck);
        Add<BoxCollider>(bed, c => c.isTrigger = true);
        Add<LogTrigger>(bed);
        Add<LogsLoadTrigger>(bed, l => l.fallSound = Clip("logFall"));
        Add<CargoCollider>(bed);
        // Cargo starts inactive with three pieces, for example Log1, Log2 and Log3 under Logs,
        // each tagged Cargo and given a body and collider.
        GameObject cargo = Obj(name, truck, false);
        for (int i = 1; i <= 3; i++)
        {
            GameObject piece = Obj(item + i, cargo, true, "Cargo");
            Add<Rigidbody>(piece);
            Add<BoxCollider>(piece);
            if (logs)
            {
                Add<Log>(piece);
                Add<LoggingTruckLog>(piece);
            }
        }
        return cargo;
    }

    /// <summary>A crane: base, three units and the two halves of the grab.</summary>
    static void Crane(GameObject truck, string name, object crane)
    {
        // The units form a chain, each parented to the previous one, so turning the base moves
        // everything below it.
        GameObject rotBase = Obj(name, truck);
        GameObject unit1 = Obj("Unit1", rotBase);
        GameObject unit2 = Obj("Unit2", unit1);
        GameObject unit3 = Obj("Unit3", unit2);
        // The crane is taken as object so both manipulator types fit. Each field name must exist
        // on its runtime type, or Wire throws.
        Wire(crane, "rotTransform", rotBase.transform);
        Wire(crane, "unit1", unit1.transform);
        Wire(crane, "unit2", unit2.transform);
        Wire(crane, "unit3", unit3.transform);
        Wire(crane, "unit4_top", Obj("GrabTop", unit3).transform);
        Wire(crane, "unit4_bottom", Obj("GrabBottom", unit3).transform);
    }

    static HarvesterHand Hand(GameObject head, string name)
    {
        GameObject hand = Obj(name, head);
        Add<BoxCollider>(hand);
        return Add<HarvesterHand>(hand);
    }

    static GameObject Towable(string name, Vector3 position)
    {
        // Towable cars are roots tagged CarToEvacuate, with kinematic bodies, so they do not fall
        // or get pushed until something changes that.
        GameObject car = Obj(name, null, position, "CarToEvacuate");
        Add<Rigidbody>(car, r => r.isKinematic = true);
        Add<BoxCollider>(car);
        Add<CarEvacuation>(car);
        return car;
    }

    static GameObject Zone<T>(string name, Vector3 position) where T : Component
    {
        GameObject zone = Obj(name, null, position);
        // The collider is made a trigger before T is added. When T is BoxCollider, Add returns
        // this same trigger.
        Add<BoxCollider>(zone, c => c.isTrigger = true);
        Add<T>(zone);
        return zone;
    }

    /// <summary>The designer's 15 level objects, made and filled by the editor's menus.</summary>
    static GameObject Levels(string name, GameRegime regime, TaskController tc)
    {
        GameObject levels = Obj(name);
        Add<SetObjActiveOnLevel>(levels, s => { s.Regime = regime; s.TaskCTRL = tc; });
        // The first menu creates the level children. Each child is then prefixed with "Level", so
        // a child named "3" becomes "Level3", and InitSetActiveObj sees the renamed children.
        ContextMenu(levels, "InstatuateSetActiveObj");
        for (int i = 0; i < levels.transform.childCount; i++)
        {
            levels.transform.GetChild(i).name = "Level" + levels.transform.GetChild(i).name;
        }
        ContextMenu(levels, "InitSetActiveObj");
        return levels;
    }
}
