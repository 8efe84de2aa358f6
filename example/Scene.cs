/*
 * Builds the game's whole scene in code and starts it. It empties the engine and creates the
 * cameras, the UI panels, the managers' object, the ball, the lane with its pins and trigger
 * boxes, and the effect objects. It then assigns their public fields by hand and registers the
 * animation clip events. A last reflective pass gives every still-null public field of an engine
 * type in the game's scripts a placeholder named after the field, so hand-wired values always take
 * precedence. Obj, Panel, Cam, Box and Make create objects; Place, Fill and FillField do the
 * reflective filling; Engine.Load runs only once everything is wired.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the engine's scene file holds for the game: the objects, the wiring of their public
/// fields and the clip events of the animations, then loads it. The art is blank.
/// </summary>
public static class Scene
{
    /// <summary>A fresh scene, as a new start of the program gives it; the saved settings stay.</summary>
    public static void Build()
    {
        // Called first so that a repeated Build starts on an emptied engine; the static reset
        // covers only the assembly that holds GameManager.
        Engine.Unload();
        Engine.ResetStatics(typeof(GameManager).Assembly);

        // Cameras first: DragBall's Awake reads Camera.main.
        Camera mainCamera = Cam("Main Camera", new Vector3(0f, 0.9f, -19.8f), new Vector3(0f, 0.2f, 0.4f), true);
        // Camera.main finds a camera by this tag, and this is the only camera created active.
        mainCamera.tag = "MainCamera";
        // The other five cameras start inactive and are handed to the CameraManager further down.
        // The main camera sits at z -19.8, just behind the ball's start at z -18, and looks toward
        // the pins.
        Camera sideCamera = Cam("Side Camera", new Vector3(1.5f, 1f, -3f), new Vector3(0f, 0.2f, 0.4f), false);
        Camera topCamera = Cam("Top Camera", new Vector3(0f, 8f, -9f), new Vector3(0f, 0f, -6f), false);
        Camera ballCamera = Cam("Ball Camera", new Vector3(0f, 0.2f, -19f), new Vector3(0f, 0.2f, 0.4f), false);
        Camera topSideCamera = Cam("Top Side Camera", new Vector3(1f, 3f, -10f), new Vector3(0f, 0f, -6f), false);
        Camera topPinCamera = Cam("Top Pin Camera", new Vector3(0f, 2.5f, -0.6f), new Vector3(0f, 0f, 0.4f), false);

        // The UI before the GameManager, whose Awake reads it, and before the lane, so that a
        // finished game is counted before the stats are saved.
        GameObject ui = Obj("UIManager", null, "UIManager");
        UIManager uiManager = ui.AddComponent<UIManager>();
        IconChangeAndShake iconChange = ui.AddComponent<IconChangeAndShake>();
        // Only PanelMain starts active; each panel is named and tagged with the same string and
        // carries a DismissDialog.
        GameObject panelMain = Panel(ui, "PanelMain", true);
        GameObject panelChooser = Panel(ui, "PanelChooser");
        GameObject panelPlayers = Panel(ui, "PanelPlayers");
        GameObject panelShop = Panel(ui, "PanelShop");
        GameObject panelEquipment = Panel(ui, "PanelEquipment");
        GameObject panelInfo = Panel(ui, "PanelInfo");
        GameObject panelFlags = Panel(ui, "PanelFlags");
        GameObject panelOptions = Panel(ui, "PanelOptions");
        GameObject panelWinLose = Panel(ui, "WinLose");
        GameObject panelLocalStats = Panel(ui, "PanelLocalStats");
        GameObject panelGame = Panel(ui, "PanelGame");
        GameObject panelQuit = Panel(ui, "PanelQuit");
        GameObject panelLeave = Panel(ui, "PanelLeave");
        // These three are plain inactive children of the UI root, with no DismissDialog and no
        // tag.
        GameObject pauseMenu = Obj("PauseMenu", ui, null, false);
        GameObject panelNotification = Obj("PanelNotification", ui, null, false);
        GameObject cameraFlash = Obj("CameraFlash", ui, null, false);
        // As a child of PanelGame, the scoreboard is visible only while the game panel is active.
        GameObject panelScoreboard = Obj("PanelScoreboard", panelGame);

        // The GameManager object with the managers that sit beside it.
        GameObject managers = Obj("GameManager");
        GameManager gameManager = managers.AddComponent<GameManager>();
        AudioManager audioManager = managers.AddComponent<AudioManager>();
        // The managers not kept in variables get their public engine-typed fields from the final
        // Fill pass.
        managers.AddComponent<IAPManager>();
        FirebaseManager firebase = managers.AddComponent<FirebaseManager>();
        EquipmentManager equipment = managers.AddComponent<EquipmentManager>();
        PlayersManager playersManager = managers.AddComponent<PlayersManager>();
        managers.AddComponent<AdMobManager>();
        managers.AddComponent<GameServicesManager>();
        // This single music source is shared: the AudioManager plays it as background music, and
        // the DiscoManager receives both it and its clip.
        AudioSource music = Obj("Music", managers).AddComponent<AudioSource>();
        music.clip = Asset<AudioClip>("regularMusic");
        audioManager.backgroundMusic = music;
        audioManager.sfxAudio = Obj("Sfx", managers).AddComponent<AudioSource>();

        Localization localization = Obj("Localization").AddComponent<Localization>();
        SetTextureOnStart textures = Obj("SetTextureOnStart").AddComponent<SetTextureOnStart>();
        Obj("ShareAndRate").AddComponent<ShareAndRate>();

        // The player: an object whose child 0 is the ball.
        GameObject player = Obj("Player");
        GameObject ball = Obj("Ball", player, "Ball");
        // The ball's centre at y 0.11 equals the sphere radius, so it rests on the floor's top
        // face at y 0 (floor centre -0.1, height 0.2).
        ball.transform.position = new Vector3(0f, 0.11f, -18f);
        DragBall dragBall = ball.AddComponent<DragBall>();
        Rigidbody ballBody = ball.AddComponent<Rigidbody>();
        // Being kinematic, the body is not moved by gravity or collisions until a script clears
        // the flag.
        ballBody.isKinematic = true;
        ball.AddComponent<SphereCollider>().radius = 0.11f;
        ball.AddComponent<Renderer>();
        AudioSource rolling = Obj("BallSound", ball).AddComponent<AudioSource>();
        rolling.clip = Asset<AudioClip>("ballRoll");
        // The two player scripts sit on their own top-level objects, not under Player.
        PlayerOne playerOne = Obj("PlayerOne").AddComponent<PlayerOne>();
        PlayerTwo playerTwo = Obj("PlayerTwo").AddComponent<PlayerTwo>();
        // Asset makes blank placeholders that carry only a name.
        Material ballMaterial = Asset<Material>("ball"), pinMaterial = Asset<Material>("pin"), flagMaterial = Asset<Material>("flag");

        // The lane: the pin setter, the sweep, the pins, the floor, gutters and trigger boxes.
        GameObject lane = Obj("Lane");
        AssemblyManager assembly = lane.AddComponent<AssemblyManager>();
        GameObject pinSetter = Obj("PinSetter", lane);
        Animator pinSetterAnimator = pinSetter.AddComponent<Animator>();
        pinSetter.AddComponent<PinAssemblyHelper>();
        GameObject sweep = Obj("Sweep", lane);
        Animator sweepAnimator = sweep.AddComponent<Animator>();
        sweep.AddComponent<SweepUpHelper>().clip = Asset<AudioClip>("floorHit");
        Obj("SweepSound", sweep).AddComponent<AudioSource>();
        GameObject pins = Obj("Pins");
        // The pins form a triangle, with rows 0.26 apart along z and pins within a row 0.30 apart
        // along x. k1 is at the origin, and k5 (index 4) at (0, 0.52) is the middle pin of the
        // third row.
        float[] pinX = { 0f, -0.15f, 0.15f, -0.30f, 0f, 0.30f, -0.45f, -0.15f, 0.15f, 0.45f };
        float[] pinZ = { 0f, 0.26f, 0.26f, 0.52f, 0.52f, 0.52f, 0.78f, 0.78f, 0.78f, 0.78f };
        for (int i = 0; i < 10; i++)
        {
            // Object names count from 1 and tags from 0, so i = 0 gives object "k1" tagged "Pin0".
            GameObject pin = Obj("k" + (i + 1), pins, "Pin" + i);
            pin.transform.position = new Vector3(pinX[i], 0f, pinZ[i]);
            pin.AddComponent<Rigidbody>();
            // A box centred at y 0.19 with height 0.38 spans y 0 to 0.38, so each pin stands on
            // the floor.
            Box(pin, new Vector3(0f, 0.19f, 0f), new Vector3(0.12f, 0.38f, 0.12f), false);
            pin.AddComponent<PinHitSound>().clip = Asset<AudioClip>("pinHit");
            Obj("PinSound", pin).AddComponent<AudioSource>();
            // AssemblyManager must declare public fields k1 to k10; each receives its pin's
            // Transform.
            typeof(AssemblyManager).GetField("k" + (i + 1)).SetValue(assembly, pin.transform);
        }
        // The floor spans x -0.53 to 0.53 and z -20 to 1.2 (centre -9.4, length 21.2). That covers
        // the ball's start at z -18 and the back pin row at z 0.78, and its top is at y 0.
        Box(Obj("Floor", null, "Floor"), new Vector3(0f, -0.1f, -9.4f), new Vector3(1.06f, 0.2f, 21.2f), false);
        foreach (float side in new[] { -1f, 1f })
        {
            GameObject gutter = Obj(side < 0f ? "GutterLeft" : "GutterRight");
            // Each gutter (centre x ±0.715, width 0.37) runs from the floor's edge at 0.53 out to
            // 0.9. Its top at y -0.05 lies below the floor's top, so a ball leaving the lane
            // drops.
            Box(gutter, new Vector3(side * 0.715f, -0.175f, -9.4f), new Vector3(0.37f, 0.25f, 21.2f), false);
            gutter.AddComponent<GutterBallAudio>();
        }
        // Three triggers, each 3 units wide and tall, cross the ball's path at z -15.75, -5.75 and
        // 2.1. The last spans z 1.6 to 2.6, beyond the back pins and the floor's end.
        Box(Obj("CameraFollow", null, "CameraFollow"), new Vector3(0f, 0.5f, -15.75f), new Vector3(3f, 3f, 0.5f), true);
        Box(Obj("CameraFollowStop", null, "CameraFollowStop"), new Vector3(0f, 0.5f, -5.75f), new Vector3(3f, 3f, 0.5f), true);
        Box(Obj("ShotEnd", null, "ShotEnd"), new Vector3(0f, 0.5f, 2.1f), new Vector3(3f, 3f, 1f), true);
        PinScanerController scanerController = Obj("PinScanerController").AddComponent<PinScanerController>();
        // The scanner starts inactive. Its trigger spans z -0.1 to 0.9 over every pin row at
        // heights 0.25 to 0.35, a band a standing pin's collider (up to 0.38) crosses and a lying
        // one's (about 0.12 high) does not.
        scanerController.pinScaner = Obj("PinScaner", scanerController.gameObject, null, false);
        scanerController.pinScaner.AddComponent<PinScaner>();
        Box(scanerController.pinScaner, new Vector3(0f, 0.3f, 0.4f), new Vector3(1.06f, 0.1f, 1f), true);

        CameraManager cameraManager = Obj("CameraManager").AddComponent<CameraManager>();
        GameObject news = Obj("NewsEffect");
        NewsEffect newsEffect = news.AddComponent<NewsEffect>();
        GameObject newsPaper = Obj("NewsPaper", news);
        newsEffect.animator = newsPaper.AddComponent<Animator>();
        newsPaper.AddComponent<NewsEffectHelper>();
        // The news camera sits at y 20, far above the lane, looking along +z, and is then parented
        // under the NewsEffect object.
        newsEffect.cam = Cam("NewsCamera", new Vector3(0f, 20f, 0f), new Vector3(0f, 20f, 1f), false);
        newsEffect.cam.transform.SetParent(news.transform);
        newsEffect.newsPaperMaterial = Asset<Material>("newsPaper");
        // The material gets a blank texture so that mainTexture is not null when read.
        newsEffect.newsPaperMaterial.mainTexture = new Texture2D();
        // The two text fields are created under the news camera's object.
        Place(newsEffect, newsEffect.cam.gameObject, "playerName specialEventText");

        DiscoManager disco = Obj("Disco").AddComponent<DiscoManager>();
        disco.laserAnim = Obj("Laser", disco.gameObject, null, false);
        disco.laserAnim.AddComponent<LineRenderer>();
        disco.laserAnim.AddComponent<Laser>();
        // Ten inactive children, light1 to light10, fill the DiscoManager fields of the same
        // names.
        for (int i = 1; i <= 10; i++) typeof(DiscoManager).GetField("light" + i).SetValue(disco, Obj("light" + i, disco.gameObject, null, false));
        disco.backgroudMusic = music;
        disco.regularMusic = music.clip;
        Place(disco, panelGame, "discoOnOffButton");

        GameObject infoBall = Obj("InfoBall", null, null, false), infoPins = Obj("InfoPins", null, null, false);
        // Both info objects start inactive; the info ball orbits the pins object.
        infoBall.AddComponent<OrbitEffect>().target = infoPins.transform;
        TextMesh welcome = Obj("WelcomeMessage").AddComponent<TextMesh>();

        // The panels' own scripts and the objects they show.
        panelMain.AddComponent<PanelMainUnloader>().flagMaterial = flagMaterial;
        panelChooser.AddComponent<PanelMode>();
        panelPlayers.AddComponent<PanelPlayersBanner>();
        ShopControl shop = panelShop.AddComponent<ShopControl>();
        PanelInfoUnloader info = panelInfo.AddComponent<PanelInfoUnloader>();
        info.infoBall = infoBall;
        info.infoPins = infoPins;
        PanelFlagsUnloader flags = panelFlags.AddComponent<PanelFlagsUnloader>();
        // Forty buttons, Button1 to Button40, are all tagged Flag; each button's image goes to the
        // field flag1 to flag40 with the same number.
        for (int i = 1; i <= 40; i++)
        {
            Button flag = Make<Button>("Button" + i, panelFlags);
            flag.tag = "Flag";
            typeof(PanelFlagsUnloader).GetField("flag" + i).SetValue(flags, flag.image);
        }
        PanelOptions options = panelOptions.AddComponent<PanelOptions>();
        WinLose winLose = panelWinLose.AddComponent<WinLose>();
        // Each player gets 21 roll slots (two balls in each of nine frames plus three in the
        // tenth) and 10 frame totals, named rollOne1 to rollOne21 and so on.
        winLose.rollTextsPlayerOne = Texts("rollOne", 21, panelWinLose);
        winLose.frameTextsPlayerOne = Texts("frameOne", 10, panelWinLose);
        winLose.rollTextsPlayerTwo = Texts("rollTwo", 21, panelWinLose);
        winLose.frameTextsPlayerTwo = Texts("frameTwo", 10, panelWinLose);
        winLose.playerOne = playerOne;
        winLose.playerTwo = playerTwo;
        panelLocalStats.AddComponent<LocalStats>();
        panelGame.AddComponent<PanelGameUnloader>();
        Scoreboard scoreboard = panelScoreboard.AddComponent<Scoreboard>();
        panelScoreboard.AddComponent<TextFlash>();
        Animator scoreboardAnimator = panelScoreboard.AddComponent<Animator>();
        // The in-game scoreboard has the same 21 and 10 slots, named roll1 to roll21 and frame1 to
        // frame10.
        scoreboard.rollTexts = Texts("roll", 21, panelScoreboard);
        scoreboard.frameTexts = Texts("frame", 10, panelScoreboard);
        // The scoreboard takes the players' GameObjects, whereas WinLose above takes their
        // scripts.
        scoreboard.playerOne = playerOne.gameObject;
        scoreboard.playerTwo = playerTwo.gameObject;
        ButtonsAnimation pause = pauseMenu.AddComponent<ButtonsAnimation>();
        // The pause menu's animator sits on the same object and later gets the buttonsHide clip
        // event.
        pause.animator = pauseMenu.AddComponent<Animator>();
        pause.panelGame = panelGame;
        pause.gManager = gameManager;
        CameraFlash flash = cameraFlash.AddComponent<CameraFlash>();
        cameraFlash.AddComponent<Animator>();
        flash.aManager = audioManager;

        // Shared objects, wired by hand.
        uiManager.bAnimation = pause;
        // The panels are wired explicitly; the final Fill pass leaves these fields alone because
        // they are no longer null.
        uiManager.panelMain = panelMain;
        uiManager.panelGame = panelGame;
        uiManager.panelChooser = panelChooser;
        uiManager.panelConfirmQuit = panelQuit;
        uiManager.panelShop = panelShop;
        uiManager.panelEquipment = panelEquipment;
        uiManager.panelInfo = panelInfo;
        uiManager.panelFlags = panelFlags;
        uiManager.panelOptions = panelOptions;
        uiManager.panelPlayers = panelPlayers;
        uiManager.panelWinLose = panelWinLose;
        uiManager.panelLeave = panelLeave;
        uiManager.panelScoreboard = panelScoreboard;
        uiManager.panelLocalStats = panelLocalStats;
        uiManager.welcomeMessage = welcome;
        uiManager.playerOne = playerOne;
        uiManager.playerTwo = playerTwo;
        uiManager.equManager = equipment;
        // Each Place call creates one object per listed field, named after it, under the panel
        // given, so it shows only while that panel is active.
        Place(uiManager, panelMain, "mainButtonsHolder textCoinsStart buttonSoundStart buttonNoAds");
        Place(uiManager, panelChooser, "textCoinsChooser onePlayerText twoPlayersText");
        Place(uiManager, panelPlayers, "playerOneName playerTwoName textCoinsPlayers modeTextPlayers");
        Place(uiManager, panelShop, "textCoinsShop premiumButton buttonWatchAd buttonRestorePurchase textReward");
        Place(uiManager, panelInfo, "textCoinsInfo");
        Place(uiManager, panelEquipment, "textCoinsEquipment");
        Place(uiManager, panelOptions, "musicVolume sfxVolume");
        Place(uiManager, panelGame, "buttonCamera buttonCameraText handImage panelSmallButtons");
        Place(uiManager, panelWinLose, "panelWin panelLose panelFirstScore panelSecondScore textTrophyScore textScoreNameOne textScoreNameTwo");
        Place(uiManager, pauseMenu, "buttonSoundGame");
        // This must come after Place, which has just created the button.
        uiManager.buttonRestorePurchase.gameObject.SetActive(false);
        // With no scene file, the slider and toggle events are connected here, to controls made by
        // the Place calls above.
        uiManager.musicVolume.onValueChanged.AddListener(uiManager.SliderMusicOnValueChanged);
        uiManager.sfxVolume.onValueChanged.AddListener(uiManager.SliderSFXOnValueChanged);
        // The shop reuses the UIManager's premium button instead of getting its own.
        shop.premiumButton = uiManager.premiumButton;

        // Localization writes into the same player-count texts that the UIManager shows.
        localization.onePlayerText = uiManager.onePlayerText;
        localization.twoPlayersText = uiManager.twoPlayersText;
        localization.flag = flagMaterial;
        Place(localization, panelMain, "gameTitleText languageText shopText equipmentText infoText quitGameText");
        Place(localization, panelChooser, "gameTitleText1 equModeText modeText optionsText");
        Place(localization, panelQuit, "gameTitleTextQuit");
        Place(localization, panelLeave, "gameLeaveText");
        // These musicVolume and sfxVolume objects belong to Localization and are separate from the
        // UIManager's controls of the same names, also under PanelOptions.
        Place(localization, panelOptions, "tilt musicVolume sfxVolume autoScoreboard");
        Place(options, panelOptions, "accelerometer autoScrollOn");
        options.accelerometer.onValueChanged.AddListener(uiManager.AccelerometerOnValueChanged);
        options.autoScrollOn.onValueChanged.AddListener(uiManager.AutoScrollOnValueChanged);

        gameManager.player = player;
        gameManager.assemblyManager = assembly;
        firebase.panelNotification = panelNotification;
        Place(firebase, panelNotification, "title message");
        equipment.currentBallMaterial = ballMaterial;
        equipment.currentPinMaterial = pinMaterial;
        // Fill gives every still-null engine-typed field a placeholder under PanelEquipment; the
        // loop below then assigns animator1 to animator4 directly, replacing whatever was there.
        Fill(equipment, panelEquipment);
        for (int i = 1; i <= 4; i++)
        {
            GameObject item = Obj("Item" + i, panelEquipment);
            Animator animator = item.AddComponent<Animator>();
            item.AddComponent<EquImageHelper>().equManager = equipment;
            // The left and right clips of an item call the same method; for example, itemLeft2 and
            // itemRight2 both call SetImage2.
            animator.AddClipEvent("itemLeft" + i, "SetImage" + i);
            animator.AddClipEvent("itemRight" + i, "SetImage" + i);
            typeof(EquipmentManager).GetField("animator" + i).SetValue(equipment, animator);
        }
        Place(playersManager, panelGame, "equ pinCameraButton");
        playersManager.scoreboard = panelScoreboard;
        playersManager.playerOne = playerOne;
        playersManager.playerTwo = playerTwo;
        // The equipment and pin-camera buttons made for PlayersManager are shared with DragBall
        // and IconChangeAndShake, so all of them act on the same objects.
        dragBall.equButton = playersManager.equ;
        dragBall.pinCameraButton = playersManager.pinCameraButton;
        iconChange.equButton = playersManager.equ;
        // One ball material is shared by both players and the texture setter.
        playerOne.ballMaterial = playerTwo.ballMaterial = textures.ball = ballMaterial;
        playerOne.scoreboard = playerTwo.scoreboard = panelScoreboard;
        // Only PlayerTwo is given the ball's body and rolling sound here.
        playerTwo.rb = ballBody;
        playerTwo.sfxAudio = rolling;
        textures.pin = pinMaterial;
        textures.flag = flagMaterial;

        assembly.pinAssembly = pinSetter;
        assembly.sweep = sweep;
        assembly.assemblyAnimator = pinSetterAnimator;
        assembly.sweepAnimator = sweepAnimator;
        assembly.pins = pins;
        assembly.aManager = audioManager;
        assembly.ball = ball;

        cameraManager.mainCamera = mainCamera;
        cameraManager.sideCamera = sideCamera;
        cameraManager.topCamera = topCamera;
        cameraManager.ballCamera = ballCamera;
        cameraManager.topSideCamera = topSideCamera;
        cameraManager.topPinCamera = topPinCamera;
        cameraManager.targetToFollow = ball;
        cameraManager.cameraShotPosition = Obj("CameraShotPosition").transform;
        // The shot position at z -12 lies between the CameraFollow trigger at -15.75 and the
        // CameraFollowStop trigger at -5.75.
        cameraManager.cameraShotPosition.position = new Vector3(0f, 0.9f, -12f);
        cameraManager.panelGame = panelGame;
        cameraManager.cameraFlash = cameraFlash;
        ballCamera.gameObject.AddComponent<CameraMoveWithObject>().objectToMoveWith = ball;
        topSideCamera.gameObject.AddComponent<CameraFollowTarget>().objectToFollow = ball;

        // The clip events of the engine's animation data.
        pinSetterAnimator.AddClipEvent("pinAssembly", "LeavePins");
        pinSetterAnimator.AddClipEvent("pinAssembly", "PinAssembled");
        pinSetterAnimator.AddClipEvent("pinPickup", "PickUpStandingPins");
        pinSetterAnimator.AddClipEvent("pinPickup", "Clear");
        sweepAnimator.AddClipEvent("down", "PlayFloorHit", 1f);
        sweepAnimator.AddClipEvent("clear", "ResetPins");
        sweepAnimator.AddClipEvent("clear", "PinAssembly");
        sweepAnimator.AddClipEvent("up", "SweepBack");
        sweepAnimator.AddClipEvent("back", "SetStarPosition");
        pause.animator.AddClipEvent("buttonsHide", "HideButtonsEvent");
        newsEffect.animator.AddClipEvent("news", "OnAnimationEnd");
        cameraFlash.GetComponent<Animator>().AddClipEvent("cameraFlash", "SelfClose");

        // Whatever is left: a fresh object named after the field, under the script's own object.
        foreach (MonoBehaviour script in Engine.Components.OfType<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(GameManager).Assembly).ToArray())
        {
            Fill(script, script.gameObject);
        }
        // Load comes only after every field and clip event is in place.
        Engine.Load();
    }

    /// <summary>
    /// Parenting happens before SetActive; an inactive object starts hidden along with its
    /// children, and a null tag leaves the default.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Panels start inactive unless asked, and the name doubles as the tag.
    /// </summary>
    private static GameObject Panel(GameObject ui, string tag, bool active = false)
    {
        GameObject panel = Obj(tag, ui, tag, active);
        panel.AddComponent<DismissDialog>();
        return panel;
    }

    /// <summary>
    /// LookAt turns the object from its position toward the given point before the Camera is added.
    /// </summary>
    private static Camera Cam(string name, Vector3 position, Vector3 lookAt, bool active)
    {
        GameObject go = Obj(name, null, null, active);
        go.transform.position = position;
        go.transform.LookAt(lookAt);
        return go.AddComponent<Camera>();
    }

    private static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    /// <summary>
    /// Only the name is set; the new() constraint requires a public parameterless constructor.
    /// </summary>
    private static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    private static T Make<T>(string name, GameObject parent) where T : Component => (T)Make(typeof(T), name, parent);

    /// <summary>A control gets the Image that stands for it on screen.</summary>
    private static Component Make(Type type, string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        // Every GameObject already owns a Transform, so that one is returned instead of adding
        // another.
        if (type == typeof(Transform)) return go.transform;
        // IsAssignableFrom admits every Selectable subclass, such as Button, Toggle, Slider or
        // InputField.
        if (typeof(Selectable).IsAssignableFrom(type)) go.AddComponent<Image>();
        return go.AddComponent(type);
    }

    /// <summary>
    /// Numbering starts at 1: Texts("frame", 10, p) yields frame1 to frame10.
    /// </summary>
    private static Text[] Texts(string name, int count, GameObject parent) =>
        Enumerable.Range(1, count).Select(i => Make<Text>(name + i, parent)).ToArray();

    /// <summary>Fills the named fields with fresh objects under the given parent.</summary>
    private static void Place(Component script, GameObject parent, string fields)
    {
        // Each space-separated name must be a public field of the script's type; fields that
        // already hold a value are kept.
        foreach (string field in fields.Split(' ')) FillField(script, script.GetType().GetField(field), parent);
    }

    private static void Fill(Component script, GameObject parent)
    {
        // Every public instance field is passed on, and FillField decides which ones to touch.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) FillField(script, field, parent);
    }

    /// <summary>A still-empty field of an engine type gets a fresh object named after the field.</summary>
    private static void FillField(Component script, FieldInfo field, GameObject parent)
    {
        Type type = field.FieldType;
        // Skips fields already set, so hand-wiring wins and a second call adds nothing. Also skips
        // any type not defined in the assembly holding GameObject, such as strings and numbers.
        if (field.GetValue(script) != null || type.Assembly != typeof(GameObject).Assembly) return;
        // A GameObject field gets a new child of the parent, named after the field.
        if (type == typeof(GameObject)) field.SetValue(script, Obj(field.Name, parent));
        else if (typeof(Component).IsAssignableFrom(type)) field.SetValue(script, Make(type, field.Name, parent));
        else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // Other engine objects, such as materials or clips, are created bare with no parent
            // and named after the field.
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = field.Name;
            field.SetValue(script, asset);
        }
    }
}
