// The start: scene 1, "Game2", the run, wired as the scene would wire it. The buildings, runners
// and bonuses are blank placeholders: boxes where the art would be.
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// Builds the run scene: Build fills the GameController with blank objects, and the private helpers
/// make the pieces, runners and bonuses that pass through Engine.Prefab. Positions are local to the
/// parent given, so each building's boxes move with it.
/// </summary>
public static class GameScene
{
    public const int GroundLayer = 16;
    public const int SensorLayer = 10;
    public const int TriggerLayer = 11;
    public const int BonusSensorLayer = 12;
    public const int OpponentSensorLayer = 13;
    public const int RunnerLayer = 14;

    /// <summary>
    /// The project's layers: a runner's sensors meet only the triggers that they look for.
    /// </summary>
    static void Layers()
    {
        // Layer 9 must be named before the loop, since the bonus sensor's rule finds its layer
        // through NameToLayer("Bonus").
        LayerMask.names[8] = "FootTriggers";
        LayerMask.names[9] = "Bonus";
        // Each rule sets ignore for every layer except one partner. SensorLayer 10 meets only
        // TriggerLayer 11, BonusSensorLayer 12 meets only layer 9 and OpponentSensorLayer 13 meets
        // only RunnerLayer 14, so no sensor meets ground, the default layer or its own layer.
        // Where two rules touch the same pair, such as 10 and 12, both say ignore, so their order
        // in the loop does not matter.
        for (int layer = 0; layer < 32; layer++)
        {
            Physics.IgnoreLayerCollision(SensorLayer, layer, layer != TriggerLayer);
            Physics.IgnoreLayerCollision(BonusSensorLayer, layer, layer != LayerMask.NameToLayer("Bonus"));
            Physics.IgnoreLayerCollision(OpponentSensorLayer, layer, layer != RunnerLayer);
        }
    }

    /// <summary>
    /// Besides filling the GameController's fields, each Button call records the method it stands
    /// for, which Commands checks before it calls a method of that name.
    /// </summary>
    public static void Build()
    {
        Layers();
        var gc = Add<GameController>("GameController");
        var canvas = Panel("Canvas");
        gc.lblFPS = Label("lblFPS", canvas);
        gc.lblBest = Label("lblBest", canvas);
        gc.lblCountDown = Label("lblCountDown", canvas);

        gc.startPanel = Panel("startPanel", canvas);
        gc.gamePanel = Panel("gamePanel", canvas);
        gc.input = Add<InputController>("SwipeArea", gc.gamePanel);
        gc.lblDist = Label("lblDist", gc.gamePanel);
        // Both camera buttons register ChangeCameraMode, so Commands lets that method through when
        // either of them is shown and interactable.
        gc.btnPause = Button("btnPause", gc.gamePanel, "Pause").GetComponent<RectTransform>();
        gc.btnCam = Panel("btnCam", gc.gamePanel);
        gc.btnCam0 = Button("btnCam0", gc.btnCam, "ChangeCameraMode");
        gc.btnCam1 = Button("btnCam1", gc.btnCam, "ChangeCameraMode");
        gc.btnSpeedUp = Button("btnSpeedUp", gc.gamePanel, "SpeedUp").GetComponent<RectTransform>();
        gc.lblSpeedUps = Label("lblSpeedUps", gc.btnSpeedUp);
        gc.pausePanel = Panel("pausePanel", canvas);
        gc.pnlExit = Panel("pnlExit", canvas);
        gc.pnlBests = MenuScene.Bests(canvas);

        gc.gameOverMenu = Panel("gameOverMenu", canvas);
        gc.lblGameOver = Label("lblGameOver", gc.gameOverMenu);
        gc.lblPassed = Label("lblPassed", gc.gameOverMenu);
        gc.lblContinue = Label("lblContinue", gc.gameOverMenu);
        gc.btnContinue = Button("btnContinue", gc.gameOverMenu, "Continue");
        gc.btnGetContinues = Button("btnGetContinues", gc.gameOverMenu, "GetContinues");
        gc.btnNext = Button("btnNext", gc.gameOverMenu, "NextLevel");
        gc.lblEarn = Label("lblEarn", gc.gameOverMenu);
        gc.lblBonus = Label("lblBonus", gc.gameOverMenu);
        gc.lblBalance = Label("lblBalance", gc.gameOverMenu);
        gc.finishPanel = Panel("finishPanel", canvas);
        gc.lblPlace = Label("lblPlace", gc.finishPanel);
        gc.lblRating = Label("lblRating", gc.finishPanel);
        gc.lblWorldPlace = Label("lblWorldPlace", gc.finishPanel);

        gc.tutorialPanel = Panel("tutorialPanel", canvas);
        gc.tutorial = gc.tutorialPanel.gameObject.AddComponent<Tutorial>();
        gc.tutorial.gamePanel = gc.gamePanel;
        gc.tutorial.imgUp = Panel("imgUp", gc.tutorialPanel);
        gc.tutorial.imgDown = Panel("imgDown", gc.tutorialPanel);
        gc.tutorial.imgLeft = Panel("imgLeft", gc.tutorialPanel);
        gc.tutorial.imgRight = Panel("imgRight", gc.tutorialPanel);
        Add<TutorialInput>("TutorialSwipeArea", gc.tutorialPanel).tutorial = gc.tutorial;

        gc.nickGenerator = Add<GMANickDB>("NickDB");
        gc.camera1st = Camera("Camera1st");
        gc.camera1st.gameObject.AddComponent<FirstPersonCamera>();
        gc.camera3rd = Camera("Camera3rd");
        var third = gc.camera3rd.gameObject.AddComponent<ThirdPersonCamera>();
        third.distanceAway = 4;
        third.distanceUp = 2;
        third.smooth = 5;
        third.transform.rotation = Quaternion.Euler(15, 0, 0);

        gc.generator = Add<LevelGenerator>("LevelGenerator");
        // There are four building kinds, 0 to 3, of 30, 40, 35 and 45 m, and two side kinds of 25
        // and 30 m.
        gc.generator.blockPrefs = new[] { Block(30, 0), Block(40, 1), Block(35, 2), Block(45, 3) };
        gc.generator.sidesPrefs = new[] { Side(25, 0), Side(30, 1) };
        gc.bonusPrefab1 = Bonus();
        gc.bonusPrefab2 = Bonus();
        gc.generator.bonusPrefab = gc.bonusPrefab2;
        gc.playersPrefabs = new ParkourController[3];
        gc.aiPrefabs = new AI[3];
        // Only the player runners get log set. Each bot's AI is wired to its own runner before the
        // sensors that report to that AI are added.
        for (int i = 0; i < 3; i++)
        {
            gc.playersPrefabs[i] = Engine.Prefab(Runner("Runner" + i));
            gc.playersPrefabs[i].log = true;
            var bot = Runner("Bot" + i);
            bot.ai = bot.gameObject.AddComponent<AI>();
            bot.ai.controller = bot;
            // AISensor spans 1 to 5 m ahead on SensorLayer, so it meets only triggers. BonusSensor
            // spans 1 to 11 m ahead and 3 m to each side on BonusSensorLayer, so it meets only the
            // Bonus layer.
            var sensor = Box<AISensor>("AISensor", bot.transform, new Vector3(0, 1, 3), new Vector3(1, 2, 4));
            sensor.controller = bot.ai;
            sensor.gameObject.layer = SensorLayer;
            var bonusSensor = Box<BonusSensor>("BonusSensor", bot.transform, new Vector3(0, 1, 6), new Vector3(6, 2, 10));
            bonusSensor.controller = bot.ai;
            bonusSensor.gameObject.layer = BonusSensorLayer;
            gc.aiPrefabs[i] = Engine.Prefab(bot.ai);
        }

        gc.finish = Box<Finish>("Finish", null, Vector3.zero, new Vector3(20, 10, 1));
        gc.finish.gameController = gc;
        gc.tutorialBuilding = Roof(Add<Building>("TutorialBuilding"), 50);
        Box<SpawnPoint>("SpawnPoint", gc.tutorialBuilding.transform, new Vector3(-7.5f, -0.9f, 2), new Vector3(16, 4, 1));
        // Tutorial points 0 to 5 stand at z 5, 11, 17, 23, 29 and 35 on the 50 m roof, each across
        // its full 16 m width. Only point 5 has last set.
        for (int i = 0; i <= 5; i++)
        {
            var point = Box<TutorialSensor>("TutorialPoint" + i, gc.tutorialBuilding.transform, new Vector3(-7.5f, 0, 5 + 6 * i), new Vector3(16, 4, 1));
            point.number = i;
            point.last = i == 5;
            point.tutorial = gc.tutorial;
        }
    }

    static Building Side(float length, int kind)
    {
        var side = Add<Building>("Side" + kind);
        side.length = length;
        return Engine.Prefab(side);
    }

    static Camera Camera(string name)
    {
        var cam = Add<Camera>(name);
        cam.gameObject.AddComponent<AudioListener>();
        return cam;
    }

    /// <summary>
    /// The roof is a solid box, not a trigger, on GroundLayer. It is 16 wide, from x -15.5 to 0.5,
    /// and runs from z 0 to length, so pieces laid end to end by length meet. Its top is at y -0.9
    /// (centre -1.4 plus half its height of 0.5), the height at which spawn points and bonus places
    /// are put.
    /// </summary>
    static Building Roof(Building building, float length)
    {
        building.length = length;
        Box("Roof", building.transform, new Vector3(-7.5f, -1.4f, length / 2), new Vector3(16, 1, length), false).gameObject.layer = GroundLayer;
        return building;
    }

    /// <summary>
    /// A plain building: a roof that meets the next one's, three bonus places and a spawn point;
    /// kinds 1 to 3 add a low ledge, a bar with a down trigger and an obstacle, or a high ledge.
    /// A ledge's up trigger lies where a bot's AISensor, which reaches 5 m ahead, meets it so that
    /// the bot, after its reaction delay, jumps with the ledge in its Sensor.
    /// </summary>
    static Building Block(float length, int kind)
    {
        var b = Roof(Add<Building>("Building" + kind), length);
        // Lanes 2, 4 and 6 give bonus places at x -9.5, -5.5 and -1.5, halfway along the roof.
        for (int lane = 2; lane < 7; lane += 2)
        {
            b.bonusPlaces.Add(Add<Transform>("BonusPlace", b.transform));
            b.bonusPlaces[b.bonusPlaces.Count - 1].localPosition = new Vector3(-13.5f + 2 * lane, -0.9f, length / 2);
        }
        // The spawn point spans z 1.5 to 2.5, so a runner passes it just after entering the
        // building.
        Box<SpawnPoint>("SpawnPoint", b.transform, new Vector3(-7.5f, -0.9f, 2), new Vector3(16, 4, 1));
        if (kind == 1)
        {
            Trigger<HandMatchLow>("LowLedge", b.transform, new Vector3(-7.5f, 0, 20), new Vector3(16, 1, 2));
        }
        if (kind == 2)
        {
            // Kind 2 has a down trigger from z 14 to 16 with maxTime 0.3 and no minTime set. It is
            // followed by a 2 m obstacle at x -5.5, z 24 to 26, which a bot may dodge to either
            // side.
            Trigger<DownTrigger>("DownTrigger", b.transform, new Vector3(-7.5f, 0, 15), new Vector3(16, 4, 2)).maxTime = 0.3f;
            var obstacle = Trigger<ObstacleTrigger>("Obstacle", b.transform, new Vector3(-5.5f, 0, 25), new Vector3(2, 4, 2));
            obstacle.left = obstacle.right = true;
        }
        if (kind == 3)
        {
            Trigger<HandMatchHigh>("HighLedge", b.transform, new Vector3(-7.5f, 1.5f, 20), new Vector3(16, 1, 2));
        }
        if (kind == 1 || kind == 3)
        {
            // The up trigger spans z 22.5 to 24.5 and the ledge z 19 to 21. A bot's AISensor,
            // reaching 5 m ahead, first meets the trigger with the bot at z 17.5. After 0.05 to
            // 0.2 s at the run command's 8 m/s at animator speed 1, the bot is at 17.9 to 19.1,
            // where its Sensor, 0.5 to 2.5 m ahead, still overlaps the ledge. Moving either box
            // along z breaks this.
            var up = Trigger<UpTrigger>("UpTrigger", b.transform, new Vector3(-7.5f, 0, 23.5f), new Vector3(16, 4, 2));
            up.minTime = 0.05f;
            up.maxTime = 0.2f;
        }
        return Engine.Prefab(b);
    }

    /// <summary>
    /// A trigger box on the layer that a runner's sensors meet.
    /// </summary>
    public static T Trigger<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : Component, new()
    {
        var trigger = Box<T>(name, parent, position, size);
        // TriggerLayer is the only layer that a runner's Sensor and a bot's AISensor meet, so a
        // trigger left on any other layer goes unseen by them.
        trigger.gameObject.layer = TriggerLayer;
        return trigger;
    }

    static GameObject Bonus()
    {
        var bonus = Add<BoxCollider>("Bonus");
        bonus.gameObject.AddComponent<Bonus>();
        return Engine.Prefab(bonus).gameObject;
    }

    /// <summary>
    /// A runner: an animator, a character controller, head and feet, a sensor ahead for ledges, a
    /// sensor one lane wide at each side for an opponent and a nick billboard.
    /// </summary>
    static ParkourController Runner(string name)
    {
        var runner = Add<ParkourController>(name);
        runner.animator = runner.gameObject.AddComponent<Animator>();
        runner.gameObject.layer = RunnerLayer;
        var body = runner.gameObject.AddComponent<CharacterController>();
        // The body stands from y 0 to 1.8, so the runner's origin is at its feet. The head and
        // foot markers sit at 1.7 and 0.1.
        body.height = 1.8f;
        body.center = new Vector3(0, 0.9f, 0);
        runner.head = Add<Transform>("Head", runner.transform);
        runner.head.localPosition = new Vector3(0, 1.7f, 0);
        runner.leftFoot = Add<Transform>("LeftFoot", runner.transform);
        runner.leftFoot.localPosition = new Vector3(-0.15f, 0.1f, 0);
        runner.rightFoot = Add<Transform>("RightFoot", runner.transform);
        runner.rightFoot.localPosition = new Vector3(0.15f, 0.1f, 0);
        var sensor = Box<Sensor>("Sensor", runner.transform, new Vector3(0, 1, 1.5f), new Vector3(1, 2, 2));
        sensor.controller = runner;
        sensor.gameObject.layer = SensorLayer;
        foreach (bool left in new[] { true, false })
        {
            // Each opponent sensor is centred 2 m out and spans 1 to 3 m to its side. Its left
            // flag tells OpponentSensor which of the controller's two opponents to set.
            var side = Box<OpponentSensor>("OpponentSensor", runner.transform, new Vector3(left ? -2 : 2, 0.9f, 0), new Vector3(2, 1.8f, 2));
            side.controller = runner;
            side.left = left;
            side.gameObject.layer = OpponentSensorLayer;
        }
        var billboard = Add<NickBilboard>("Billboard", runner.transform);
        billboard.label = Label("Nick", billboard.transform);
        return runner;
    }
}
