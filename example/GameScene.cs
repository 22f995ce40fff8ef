// The engine's part that no package serves: builds the game's scene in code, as the editor's scene
// file would, with every object and inspector value the scripts read. Art is left out: models,
// avatars and boxes are blank placeholders with a label.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public static class GameScene
{
    /// <summary>
    /// The length of every per-model array the controller gets and the number of carousel cells;
    /// index i in each of them and cell i all stand for model i + 1.
    /// </summary>
    public const int ModelCount = 20;
    /// <summary>
    /// World z of the menu roots. The camera casts along +z from z -10 and Physics.RaycastAll lists
    /// smaller z first, so the pause screen at UiZ - 1 comes ahead of the menus.
    /// </summary>
    const float UiZ = -6f;

    /// <summary>Starts a new scene, builds the game in it and wakes it; the first frame runs Start.</summary>
    public static MainControllerScript Load()
    {
        // NewScene must come first: it empties the previous scene's lists and resets Time and
        // Camera.main, which Build then sets again.
        Engine.NewScene();
        MainControllerScript game = Build();
        // Build runs before Engine.Load, so the Awake and OnEnable that Load sends see every field
        // already filled; objects built inactive are not woken by Load.
        Engine.Load();
        // One frame runs so that every live behaviour gets Start before the first command is read.
        Engine.Step();
        return game;
    }

    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Engine.MakeAsset takes the object out of the scene roots as a prefab, so neither it nor any
    /// child added below it ever wakes or updates.
    /// </summary>
    static GameObject Asset(string name) { return Engine.MakeAsset(new GameObject(name)); }

    static TextMeshPro Text(string name, GameObject parent, float x, float y, string text = "")
    {
        TextMeshPro t = Obj(name, parent, x, y).AddComponent<TextMeshPro>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Only the center's height can move: with cy half of sy the box rests on the origin, so sy 1
    /// and cy 0.5 span y 0 to 1.
    /// </summary>
    static BoxCollider Box(GameObject go, float sx, float sy, float sz, float cy = 0)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.center = new Vector3(0, cy, 0);
        return box;
    }

    /// <summary>
    /// A 1.8 by 0.9 by 0.2 box whose OnTouchScript calls onTap from its OnMouseDown event.
    /// </summary>
    static GameObject Button(string name, GameObject parent, float x, float y, UnityAction onTap)
    {
        GameObject go = Obj(name, parent, x, y);
        Box(go, 1.8f, 0.9f, 0.2f);
        go.AddComponent<OnTouchScript>().OnMouseDown.AddListener(onTap);
        return go;
    }

    /// <summary>
    /// One colour set on the named property, "_Color" unless given; the player materials pass
    /// "_LightTint".
    /// </summary>
    static Material Mat(string name, float r, float g, float b, string property = "_Color")
    {
        Material m = new Material(name);
        m.SetColor(property, new Color(r, g, b));
        return m;
    }

    static AnimationCurve Curve(float v0, float v1) { return new AnimationCurve(new Keyframe(0, v0), new Keyframe(1, v1)); }

    static GameObject Placeholder(string name, string label)
    {
        GameObject go = Asset(name);
        Text("Label", go, 0, 0, label);
        return go;
    }

    /// <summary>
    /// The steps run in an order the later ones need: the controller exists before the menus whose
    /// buttons call its methods, and the player models exist before the select menu, which copies
    /// their names.
    /// </summary>
    static MainControllerScript Build()
    {
        GameObject cameraObject = Obj("MainCamera", null, 0, 3, -10);
        cameraObject.transform.localRotation = Quaternion.Euler(new Vector3(15, 30, 0));
        // Camera.main is assigned directly. A size of 5.4 gives 2 × 5.4 / 1080 = 0.01 world units
        // per pixel, so the 1920 by 1080 screen is 19.2 units wide and 10.8 high, the sizes of the
        // touch areas below.
        Camera.main = cameraObject.AddComponent<Camera>();
        Camera.main.orthographicSize = 5.4f;
        MainCameraPosition cameraPosition = cameraObject.AddComponent<MainCameraPosition>();
        // Two empty markers for MainCameraPosition: one at the camera's own start, one at (0, 3.4,
        // -11.6).
        cameraPosition.pos1x2 = Obj("CameraPos1x2", null, 0, 3, -10);
        cameraPosition.pos3x4 = Obj("CameraPos3x4", null, 0, 3.4f, -11.6f);
        MainCameraRotator rotator = cameraObject.AddComponent<MainCameraRotator>();
        // BoxScript calls MainCameraRotator.Instance.RotateMatching on every lane move.
        rotator.maxXAngle = 40f;
        rotator.RotateCurve = Curve(0, 1);

        GlobalCurvesSet curves = Obj("GlobalCurves", null).AddComponent<GlobalCurvesSet>();
        // The chained assignment shares one curve object among the three fields, so a change to
        // its keys shows in all three.
        curves.CenteredCurve = curves.NotCenteredCurve = curves.CenteredDelayCurve = Curve(0, 1);
        curves.GameSpeedCurve = Curve(5, 12);
        // MainUnitController scales each unit by this curve, from 0 at the start to full size at
        // 1.
        curves.MainUnitEmergingCurve = Curve(0, 1);

        BuildColorSwapper();
        Obj("Fader", null).AddComponent<FaderScript>();
        GameObject soundsObject = Obj("Sounds", null);
        SoundsEventsPull sounds = soundsObject.AddComponent<SoundsEventsPull>();
        // Music and sounds use separate sources. The clip arrays are indexed by MUSICS_LIST and
        // SOUNDS_LIST, whose single members are 0, so each array holds one clip.
        sounds.musicSource = soundsObject.AddComponent<AudioSource>();
        sounds.soundSource = soundsObject.AddComponent<AudioSource>();
        sounds.musics = new[] { new AudioClip("theme 1") };
        sounds.sounds = new[] { new AudioClip("scroll") };

        GameObject controller = Obj("MainController", null);
        MainControllerScript game = controller.AddComponent<MainControllerScript>();
        game.freeGiftAndRoll = false;
        game.border = Obj("Border", null, 0, 0, -3);
        game.touchObject = Obj("TouchObject", null);
        game.touchObject.AddComponent<OnKeyboardScript>();

        // All five per-model arrays are ModelCount long.
        game.playerModels = Enumerable.Range(0, ModelCount).Select(i => PlayerModel(i)).ToArray();
        game.singleAvatars = Enumerable.Range(0, ModelCount).Select(i => Placeholder("SingleAvatar" + i, "single avatar: model " + (i + 1))).ToArray();
        game.doubleAvatars = Enumerable.Range(0, ModelCount).Select(i => Placeholder("DoubleAvatar" + i, "double avatar: model " + (i + 1))).ToArray();
        // A single unit starts on lane 0 within -1..1 with a 0.8 wide box. A double unit starts at
        // x -0.5 within -0.5..0.5, and its 1.8 wide box covers x -1.4 to 0.4, two lanes at once.
        game.singleUnits = Enumerable.Range(0, ModelCount).Select(i => Unit("SingleUnit" + i, 0, -1, 1, 0.8f)).ToArray();
        game.doubleUnits = Enumerable.Range(0, ModelCount).Select(i => Unit("DoubleUnit" + i, -0.5f, -0.5f, 0.5f, 1.8f)).ToArray();
        BuildSets(game);

        BuildMenus(game);
        // This reads game.playerModels, so it must come after the arrays above.
        BuildSelectMenu(game);

        GameObject scores = Obj("TotalScores", null);
        ScoresMovement scoresMovement = scores.AddComponent<ScoresMovement>();
        // These fields are filled by name through Set, which reaches non-public fields.
        // newHiScoreText gets the label's GameObject; the others get the TextMeshPro.
        Set(scoresMovement, "topScoreText", Text("TopScore", scores, -1, 2));
        Set(scoresMovement, "currentScoreText", Text("CurrentScore", scores, 0, 2));
        Set(scoresMovement, "newHiScoreText", Text("NewHiScore", scores, 1, 2, "NEW HIGH SCORE").gameObject);
        Set(scoresMovement, "coinsText", Text("TotalCoins", scores, -1, 1));
        Set(scoresMovement, "coinsAddedText", Text("CoinsAdded", scores, 1, 1));
        game.totalScores = scores;
        return game;
    }

    static void Set(object target, string field, object value)
    {
        // Looks up an instance field by exact name, public or not. If no field has that name,
        // GetField returns null and SetValue throws NullReferenceException; a value of the wrong
        // type makes SetValue throw ArgumentException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }

    static void BuildColorSwapper()
    {
        GameColorSwapper swapper = Obj("ColorSwapper", null).AddComponent<GameColorSwapper>();
        string[] names = { "mainBackMat", "mainBackDecorMat", "floorMat", "block01Mat", "block02Mat", "block03Mat", "block04Mat" };
        foreach (string name in names)
        {
            Set(swapper, name, Mat(name, 0, 0, 0));
            // Each black base material pairs with an array of two theme variants named without
            // "main": mainBackMat gives backMatArr, mainBackDecorMat gives backDecorMatArr, and
            // floorMat gives floorMatArr.
            Set(swapper, name.Replace("mainB", "b") + "Arr", new[] { Mat(name + " theme 1", 0.2f, 0.4f, 0.8f), Mat(name + " theme 2", 0.9f, 0.5f, 0.1f) });
        }
        Set(swapper, "playerMat", Mat("player", 1, 1, 1, "_LightTint"));
        Set(swapper, "playerClearMat", Mat("player clear", 1, 1, 1, "_LightTint"));
        Set(swapper, "playerColorArr", new[] { new Color(1, 1, 1), new Color(1, 0.8f, 0.2f) });
    }

    static GameObject PlayerModel(int i)
    {
        // Names count from 1: index 0 gets label "model 1", UnitName "MODEL 1" and triggerName
        // "model1".
        GameObject model = Placeholder("PlayerModel" + i, "model " + (i + 1));
        DescriptionInfo info = model.AddComponent<DescriptionInfo>();
        info.UnitName = "MODEL " + (i + 1);
        info.triggerName = "model" + (i + 1);
        return model;
    }

    static GameObject Unit(string name, float x, float minX, float maxX, float width)
    {
        GameObject unit = Asset(name);
        unit.transform.localPosition = new Vector3(x, 0, 0);
        Box(unit, width, 0.8f, 0.8f, 0.5f);
        unit.AddComponent<MainUnitController>().mainUnitEmergingTime = 0.5f;
        BoxScript box = unit.AddComponent<BoxScript>();
        // BoxScript clamps the unit's x to minX..maxX on every lane move.
        box.minX = minX;
        box.maxX = maxX;
        return unit;
    }

    // A set's children: blocks are named "01".."04", coins "Coin1".."Coin2".
    static readonly string[] SetChildren = { "01", "02", "03", "04", "Coin1", "Coin2" };

    static void BuildSets(MainControllerScript game)
    {
        // The prefab carries every child a set can use, all inactive. Its own 3 by 1 by 1 box sits
        // beside SetParams, which is what BoxScript scores as a passed set.
        GameObject set = Asset("SetPrefab");
        Box(set, 3, 1, 1, 0.5f);
        set.AddComponent<SetParams>();
        set.AddComponent<SetMovementScript>();
        Text("NumberOfSet", set, -2, 0).gameObject.SetActive(false);
        foreach (string child in SetChildren)
        {
            // Inactive children are skipped by Engine.All(true), so they take part in no update or
            // trigger until switched on. Blocks get the three animation scripts disabled; coins
            // get a half-size box.
            GameObject go = Obj(child, set, 0, 0, 0, false);
            if (child.StartsWith("Coin"))
            {
                go.AddComponent<EnabledCoinScript>();
                Box(go, 0.5f, 0.5f, 0.5f, 0.5f);
                continue;
            }
            Box(go, 1, 1, 1, 0.5f);
            go.AddComponent<MoveAnimationScript>().enabled = false;
            go.AddComponent<RotateAnimationScript>().enabled = false;
            go.AddComponent<PendulumAnimationScript>().enabled = false;
        }
        game.setPrefab = set;

        // A layout is "name@lane,row" items; a '~' after a block moves it, '*' spins it, '^' swings it.
        game.singleSets = new[]
        {
            Group("SingleTutorial", false, 0, Template("ST1", 2, "01@-1,1 02@1,1 Coin1@0,0"), Template("ST2", 2, "01@0,1 Coin1@1,0"), Template("ST3", 1, "01@-1,0", true)),
            Group("SingleRandom", true, 4, Template("SR1", 1, "01@0,0 02@1,0"), Template("SR2", 2, "01@-1,0~ Coin1@1,1"), Template("SR3", 2, "01@1,0* 02@-1,1^ Coin1@0,1")),
            Group("SingleOrdered", false, 0, Template("SO1", 1, "01@-1,0 02@0,0 Coin1@1,0"), Template("SO2", 1, "01@1,0 02@0,0 Coin2@-1,0")),
        };
        // Double groups follow the same order as the single ones: tutorial, random, ordered. Only
        // the last tutorial template of each has lastTutorialSet, which BoxScript reads to save
        // the tutorial as done.
        game.doubleSets = new[]
        {
            Group("DoubleTutorial", false, 0, Template("DT1", 2, "01@1,1 Coin1@-1,0"), Template("DT2", 1, "01@-1,0", true)),
            Group("DoubleRandom", true, 4, Template("DR1", 1, "01@1,0"), Template("DR2", 1, "01@-1,0 Coin1@1,0"), Template("DR3", 2, "01@1,0 02@-1,1^")),
            Group("DoubleOrdered", false, 0, Template("DO1", 1, "01@-1,0 Coin1@1,0"), Template("DO2", 1, "01@1,0 Coin2@-1,0")),
        };
    }

    /// <summary>
    /// The tutorial and ordered groups here pass random false and cycle count 0; the random groups
    /// pass true and 4.
    /// </summary>
    static GameObject Group(string name, bool random, int cycleCount, params GameObject[] sets)
    {
        SetsParams group = Asset(name).AddComponent<SetsParams>();
        group.Random = random;
        group.CycleCount = cycleCount;
        group.setsArray = sets;
        return group.gameObject;
    }

    /// <summary>
    /// For "01@-1,0~", TrimEnd drops the marker and the split gives "01", "-1" and "0". The block
    /// then sits at x -1 (lane) and z 0 (row), with y 0.
    /// </summary>
    static GameObject Template(string name, float depth, string layout, bool lastTutorialSet = false)
    {
        GameObject set = Asset(name);
        SetParams setParams = set.AddComponent<SetParams>();
        setParams.setDepth = depth;
        setParams.lastTutorialSet = lastTutorialSet;
        foreach (string item in layout.Split(' '))
        {
            string[] parts = item.TrimEnd('~', '*', '^').Split('@', ',');
            GameObject go = Obj(parts[0], set, float.Parse(parts[1]), 0, float.Parse(parts[2]));
            if (go.name.StartsWith("Coin")) continue;
            BlockAnimationScript move = go.AddComponent<MoveAnimationScript>();
            BlockAnimationScript spin = go.AddComponent<RotateAnimationScript>();
            BlockAnimationScript swing = go.AddComponent<PendulumAnimationScript>();
            // Markers are read from the untrimmed item's last character, so at most one animation
            // is enabled per block. All three still get the amplitude, speed and axis set below.
            move.enabled = item.EndsWith("~");
            spin.enabled = item.EndsWith("*");
            swing.enabled = item.EndsWith("^");
            move.amplitude = 0.5f;
            move.speed = 2f;
            spin.axis = swing.axis = new Vector3(0, 1, 0);
            spin.speed = 90f;
            swing.amplitude = 30f;
        }
        return set;
    }

    static void BuildMenus(MainControllerScript game)
    {
        // Every menu root starts inactive at (0, 3, UiZ), so Engine.Load wakes none of them.
        GameObject main = game.mainMenu = Obj("MainMenu", null, 0, 3, UiZ, false);
        Button("PlayButton", main, 0, -1, game.StartNewGame);
        Button("SelectButton", main, -4, -1, game.ToSelectedMenu);
        Button("ModeButton", main, 4, -1, game.ChangeUnitType);
        Button("LeaderboardButton", main, -4, -3, game.ShowLeaderboard);
        Button("AdButton", main, 4, -3, game.ShowRewarAds);
        game.mainMenuCoinsText = Text("MainMenuCoins", main, 7, 4);
        game.avatarObject = Obj("Avatar", main, 0, 1.5f);
        Obj("Placeholder", game.avatarObject);
        GameObject panel = Obj("SettingsPanel", main, 7, -1);
        HideShowChild settings = panel.AddComponent<HideShowChild>();
        // The settings button sits on the main menu, not in the panel, and calls HSChild on the
        // panel's HideShowChild. The panel's three buttons start inactive.
        Button("SettingsButton", main, 7, 2, settings.HSChild);
        Button("RestoreButton", panel, 0, 0, game.RestoreUnit).SetActive(false);
        Button("BuyModelButton", panel, 0, -1, game.PurchaiseUnit).SetActive(false);
        Button("MusicOffButton", panel, 0, -2, game.StopMusic).SetActive(false);

        GameObject play = game.gameMenu = Obj("GameMenu", null, 0, 3, UiZ, false);
        game.scoreText = Text("Score", play, 0, 4.5f, "0");
        game.coinsText = Text("GameCoins", play, 7, 4.5f, "0");
        game.pauseButton = Button("PauseButton", play, -8, 4.5f, game.GamePause);
        // At local z 1 the halves lie behind the game menu's buttons along the camera's +z cast.
        // Together they span x -9.6 to 9.6, the full 19.2-unit screen width.
        game.leftTouchObject = Obj("LeftHalf", play, -4.8f, 0, 1);
        game.rightTouchObject = Obj("RightHalf", play, 4.8f, 0, 1);
        foreach (GameObject half in new[] { game.leftTouchObject, game.rightTouchObject })
        {
            Box(half, 9.6f, 10.8f, 0.2f);
            half.AddComponent<OnTouchScript>();
        }
        // The pause screen is one unit nearer the camera than the other menus. Its resume button
        // calls GamePause, as the pause button does.
        game.pauseScreen = Obj("PauseScreen", null, 0, 3, UiZ - 1, false);
        Button("ResumeButton", game.pauseScreen, 0, 0, game.GamePause);

        GameObject fail = game.failMenu = Obj("FailMenu", null, 0, 3, UiZ, false);
        Button("RestartButton", fail, -3, -3, game.StartNewGame);
        Button("HomeButton", fail, 3, -3, game.ToMainMenu);
        game.GiftButton = Button("GiftButton", fail, -6, -1, game.ShowGiftMenu);
        game.giftButtonText = Text("GiftButtonText", game.GiftButton, 0, 0);
        game.RollButton = Button("RollButton", fail, 6, -1, game.ShowRollMenu);
        game.rollButtonText = Text("RollButtonText", game.RollButton, 0, 0);

        game.giftMenu = Obj("GiftMenu", null, 0, 3, UiZ, false);
        game.giftMenuCoinsText = Text("GiftMenuCoins", game.giftMenu, 7, 4);
        game.giftCountText = Text("GiftCount", game.giftMenu, 0, 2.5f);
        GameObject prizeBox = PrizeBox("PrizeBox", "Gift", game.giftMenu, game, box => game.GetGift(box));

        game.rollMenu = Obj("RollMenu", null, 0, 3, UiZ, false);
        game.rollMenuCoinsText = Text("RollMenuCoins", game.rollMenu, 7, 4);
        GameObject rollBox = PrizeBox("RollBox", "Roll", game.rollMenu, game, box => game.Roll(box));
        SetRollBoxGiftParams win = rollBox.AddComponent<SetRollBoxGiftParams>();
        win.winModelText = Text("WinModelText", game.rollMenu, 0, 3.5f).gameObject;
        win.newModelText = Text("NewModelText", game.rollMenu, 0, 2.5f).gameObject;
        win.winModelGameObject = Obj("WinModelPreview", game.rollMenu, 3, 0);
        Obj("Placeholder", win.winModelGameObject);
    }

    // The prize box and the roll box: touch group 8; a tap opens the box, slides the cancel button
    // away and brings the next button in.
    static GameObject PrizeBox(string name, string prefix, GameObject menu, MainControllerScript game, Action<GameObject> open)
    {
        GameObject box = Obj(name, menu, 0, 0);
        box.AddComponent<Animator>();
        SetPrizeBoxParams buttons = box.AddComponent<SetPrizeBoxParams>();
        // Next and cancel are siblings of the box in the menu, at (4, -3) and (-4, -3), and both
        // go to the main menu.
        buttons.nextButton = Button(prefix + "NextButton", menu, 4, -3, game.ToMainMenu);
        buttons.cancelButton = Button(prefix + "CancelButton", menu, -4, -3, game.ToMainMenu);
        buttons.nextButton.AddComponent<UIPositionAnimationScript>();
        buttons.cancelButton.AddComponent<UIPositionAnimationScript>();
        buttons.needShowCancelOnEnable = true;
        Box(box, 2, 2, 0.5f);
        OnTouchScript touch = box.AddComponent<OnTouchScript>();
        touch.group = 8;
        // UnityEvent listeners run in the order added: open the box, then hide cancel, then show
        // next.
        touch.OnMouseDown.AddListener(() => open(box));
        touch.OnMouseDown.AddListener(buttons.HideCancelButton);
        touch.OnMouseDown.AddListener(buttons.ShowNextButton);
        return box;
    }

    static void BuildSelectMenu(MainControllerScript game)
    {
        GameObject menu = game.selectMenu = Obj("SelectMenu", null, 0, 3, UiZ, false);
        GameObject carousel = Obj("Carousel", menu, 0, 0.5f);
        ScrollController scroll = carousel.AddComponent<ScrollController>();
        scroll.touchArea = Box(carousel, 19.2f, 3, 0.2f);
        scroll.selectionAnimator = carousel.AddComponent<Animator>();
        scroll.curve = Curve(0, 1);
        scroll.cellMagnification = new AnimationCurve(new Keyframe(0.9f, 1), new Keyframe(1, 1.5f));
        scroll.cells = Obj("Cells", carousel);
        Material locked = Mat("locked", 0.3f, 0.3f, 0.3f);
        for (int i = 0; i < ModelCount; i++)
        {
            // Cells are laid in a row from x 0, spaced by ScrollController's own cellWidth.
            GameObject cell = Obj("Cell" + i, scroll.cells, scroll.cellWidth * i, 0);
            Box(cell, 0.1f, 0.1f, 0.1f);
            GameObject model = Obj("CellModel" + i, cell);
            CellController cellController = cell.AddComponent<CellController>();
            cellController.model = model;
            DescriptionInfo info = game.playerModels[i].GetComponent<DescriptionInfo>();
            model.AddComponent<DescriptionInfo>().UnitName = info.UnitName;
            ChangeMaterialScript look = model.AddComponent<ChangeMaterialScript>();
            look.modelRenderer = model.AddComponent<Renderer>();
            // Red rises and blue falls by 0.05 per model: model 1 is (0, 0.5, 1) and model 20 is
            // (0.95, 0.5, 0.05). All models share one locked material.
            look.ownMaterial = Mat("model " + (i + 1), 0.05f * i, 0.5f, 1 - 0.05f * i);
            look.lockedMaterial = locked;
            model.AddComponent<SimpleObjectRotator>();
            model.AddComponent<CellMagnifier>();
        }
        // Edge is half the row's length. With a cellWidth of 2, edge is 20, so CheckLeft sits at x
        // -21 and CheckRight at 19.5.
        float edge = scroll.cellWidth * ModelCount / 2;
        GameObject left = Obj("CheckLeft", carousel, -edge - scroll.cellWidth / 2);
        GameObject right = Obj("CheckRight", carousel, edge - scroll.cellWidth / 4);
        Box(left, 0.1f, 0.1f, 0.1f);
        Box(right, 0.1f, 0.1f, 0.1f);
        left.AddComponent<Check>().colliderSideType = CHECK_SIDE_TYPE.CST_LEFT;
        right.AddComponent<Check>().colliderSideType = CHECK_SIDE_TYPE.CST_RIGHT;
        scroll.modelNameText = Text("ModelName", menu, 0, 3);
        scroll.modelPriceText = Text("ModelPrice", menu, 0, 2.2f);
        scroll.backButton = Button("BackButton", menu, 0, -3, game.FromSelectedMenu);
        scroll.buyButton = Button("BuyButton", menu, 0, -3, scroll.PurchaseCurrentModel);
        Button("RestorePurchasesButton", menu, 6, -3, scroll.RestorePurchases);
    }
}
