/*
 * The start: builds in code what the Unity scene and its prefabs would hold, since no scene file
 * can be loaded here. Materials, prefabs and scene objects are made with their fields and buttons
 * wired as the inspector would. Prefabs sit under an inactive root, where nothing finds or updates
 * them. The scene is built under another inactive root, which is activated last, so every field
 * is set before Awake and OnEnable run, and InitGlobalObject, the first object, wakes first. Art
 * and sounds are named blank placeholders.
 */
using Lean.Localization;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each call to Load builds a new set of objects; Program calls it once, before the first frame.
/// </summary>
public static class GameScene
{
    //小球绕柱子的半径，每块木板占圆环的22.5度
    private const float ringRadius = 2.75f;
    /// <summary>
    /// 360 / 22.5 = 16 pieces per ring, the same 16 steps that PiecesBelowBall probes.
    /// </summary>
    private const float pieceAngle = 22.5f;

    public static void Load()
    {
        // Names and colour values pair up by index, and each name becomes a material name, which
        // the console prints for a coloured piece or the ball.
        string[] colorNames = { "red", "yellow", "green", "blue", "purple" };
        Color[] colorValues =
        {
            new Color(0.9f, 0.2f, 0.2f), new Color(0.95f, 0.8f, 0.1f), new Color(0.2f, 0.8f, 0.3f),
            new Color(0.2f, 0.4f, 0.9f), new Color(0.6f, 0.3f, 0.8f),
        };
        //小球和木板共用的5种颜色，以及每种颜色对应的较暗的背景
        Material[] colors = new Material[colorNames.Length];
        Material[] backgrounds = new Material[colorNames.Length];
        for (int i = 0; i < colorNames.Length; i++)
        {
            Color c = colorValues[i];
            colors[i] = new Material(colorNames[i], c);
            // Each background keeps 40% of every channel: red (0.9, 0.2, 0.2) gives red_background
            // (0.36, 0.08, 0.08).
            backgrounds[i] = new Material(colorNames[i] + "_background", new Color(c.r * 0.4f, c.g * 0.4f, c.b * 0.4f));
        }
        Material black = new Material("black", new Color(0f, 0f, 0f));
        Material white = new Material("white", new Color(1f, 1f, 1f));
        // Alpha 0 gives empty pieces a fully transparent colour while they keep their colliders.
        Material clear = new Material("clear", new Color(1f, 1f, 1f, 0f));
        Material endPointMaterial = new Material("end_point", new Color(0.8f, 0.8f, 0.8f));

        //预制体
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        // The four piece prefabs differ only in name and material; their collider and Outward
        // child come from Piece.
        GameObject boardPiece = Piece("BoardPiece", prefabs, colors[0]);
        GameObject emptyPiece = Piece("EmptyPiece", prefabs, clear);
        GameObject blackPiece = Piece("BlackPiece", prefabs, black);
        GameObject changeColorPiece = Piece("ChangeColorPiece", prefabs, white);

        // The creators get the piece prefabs as templates, and the creator objects are in turn
        // handed to StuffManagerDash as board prefabs.
        BoardCreator board = Child("Board", prefabs).AddComponent<BoardCreator>();
        board.boardPrefab = boardPiece;
        board.emptyBoardPrefab = emptyPiece;
        board.blackBoardPrefab = blackPiece;
        board.allMaterials = colors;

        HardBoardCreator hardBoard = Child("HardBoard", prefabs).AddComponent<HardBoardCreator>();
        // Only the hard board prefab carries this tag.
        hardBoard.gameObject.tag = GameTags.HardBoards;
        hardBoard.boardPrefab = boardPiece;
        hardBoard.emptyBoardPrefab = emptyPiece;
        hardBoard.blackBoardPrefab = blackPiece;
        hardBoard.allMaterials = colors;

        // This creator gets the black material and the change-colour piece instead of a colour
        // list.
        ChangeColorBoardCreator changeColorBoard = Child("ChangeColorBoard", prefabs).AddComponent<ChangeColorBoardCreator>();
        changeColorBoard.boardPrefab = boardPiece;
        changeColorBoard.changeColorPrefab = changeColorPiece;
        changeColorBoard.blackMaterial = black;
        changeColorBoard.emptyBoardPrefab = emptyPiece;

        GameObject audioManagerPrefab = Child("AudioManager", prefabs);
        audioManagerPrefab.AddComponent<AudioSource>();
        AudioManager audioManager = audioManagerPrefab.AddComponent<AudioManager>();
        audioManager.clickSound = new AudioClip("click");
        audioManager.soundOnSprite = new Sprite("sound_on");
        audioManager.soundOffSprite = new Sprite("sound_off");

        GameObject crossPlatformPrefab = Child("CrossPlatform", prefabs);
        crossPlatformPrefab.AddComponent<CrossPlatform>();
        // The loading dialog is a child of the CrossPlatform prefab, so it appears only with an
        // instance of that prefab; Show looks for it by this name.
        Child("ScreenADLoaddingDialog", crossPlatformPrefab);

        LeanLocalization leanLocalization = Child("LeanLocalization", prefabs).AddComponent<LeanLocalization>();
        // The {0} slot takes whatever value is passed when the phrase is formatted.
        leanLocalization.phrases["StageFinished"] = "Stage {0} finished!";

        // The object name and the Resources key at the end of this block are spelled alike, so the
        // panel is found under that key.
        GameObject ratePanel = UI("RequesRatePanel", prefabs.transform);
        RequestRatePanel requestRatePanel = ratePanel.AddComponent<RequestRatePanel>();
        requestRatePanel.requestLikePanel = UI("RequestLikePanel", ratePanel.transform);
        requestRatePanel.requestRatePanel = UI("RequestRatePage", ratePanel.transform);
        // The rate page starts inactive, so the like question shows first.
        requestRatePanel.requestRatePanel.SetActive(false);
        MakeButton("DontLikeButton", requestRatePanel.requestLikePanel.transform, requestRatePanel.dontLike);
        MakeButton("LikeButton", requestRatePanel.requestLikePanel.transform, requestRatePanel.like);
        MakeButton("NoThanksButton", requestRatePanel.requestRatePanel.transform, requestRatePanel.noThanks);
        MakeButton("RateNowButton", requestRatePanel.requestRatePanel.transform, requestRatePanel.rate);
        // Registered by name, so it can be loaded at run time instead of sitting in the scene.
        Resources.Add("RequesRatePanel", ratePanel);

        GameObject scoreTip = Child("ScoreTip", prefabs);
        // Half a unit outside the ring radius, at local z -3.25.
        scoreTip.transform.localPosition = new Vector3(0f, 0f, -ringRadius - 0.5f);
        scoreTip.AddComponent<TextMesh>();

        //场景
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);

        InitGlobalObject initGlobalObject = Child("InitGlobalObject", scene).AddComponent<InitGlobalObject>();
        initGlobalObject.audioManagerPrefab = audioManagerPrefab;
        initGlobalObject.crossPlatformPrefab = crossPlatformPrefab;
        initGlobalObject.leanLocalizationPrefab = leanLocalization.gameObject;

        Child("LeanTouch", scene).AddComponent<LeanTouch>();

        GameObject mainCamera = Child("Main Camera", scene);
        mainCamera.tag = GameTags.MainCamera;
        mainCamera.transform.position = new Vector3(0f, -0.3f, -11f);

        GameObject ball = Child("Ball", scene);
        ball.tag = GameTags.Player;
        // The ball sits on the ring at z -2.75, the same offset as each piece's collider centre,
        // so an unturned piece is straight under it.
        ball.transform.position = new Vector3(0f, -3.8f, -ringRadius);
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<TrailRenderer>();
        // The top of this 0.3 cube lies above the ball's centre, which keeps it out of the boxes
        // that PiecesBelowBall counts.
        ball.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        ball.AddComponent<PlayerController>().jumpSound = new AudioClip("jump");

        Transform boardContainer = Child("BoardContainer", scene).transform;

        GameObject particleObject = Child("Particle", scene);
        particleObject.AddComponent<Renderer>();
        ParticleSystem particle = particleObject.AddComponent<ParticleSystem>();
        ParticleSystem bestParticle = Child("BestParticle", scene).AddComponent<ParticleSystem>();

        MeshRenderer background = Child("Background", scene).AddComponent<MeshRenderer>();

        GameObject endPoint = Child("EndPoint", scene);
        GameObject endPointBoard = Child("EndPointBoard", endPoint);
        endPointBoard.tag = GameTags.EndPointBoard;
        GameObject endPointPiece = Child("EndPointPiece", endPointBoard);
        MeshRenderer endPointRender = endPointPiece.AddComponent<MeshRenderer>();
        endPointRender.material = endPointMaterial;
        //覆盖整个圆环
        endPointPiece.AddComponent<BoxCollider>().size = new Vector3(2f * ringRadius + 2f, 0.4f, 2f * ringRadius + 2f);

        GameObject gameLogicObject = Child("GameLogic", scene);
        GameLogicDash gameLogic = gameLogicObject.AddComponent<GameLogicDash>();
        // GameLogicDash and StuffManagerDash share one object.
        StuffManagerDash stuffManager = gameLogicObject.AddComponent<StuffManagerDash>();

        Transform canvas = UI("Canvas", scene.transform).transform;
        // These labels and ProgressBar keep their names because Show reads them by name.
        Text scoreText = Label("Score", canvas, "0");
        stuffManager.currentStageText = Label("CurrentStage", canvas, "");
        stuffManager.targetStageText = Label("TargetStage", canvas, "");
        stuffManager.progressBar = UI("ProgressBar", canvas).AddComponent<Image>();

        GameObject startPanel = UI("StartPanel", canvas);
        GameObject modeButton = UI("ModeButton", startPanel.transform);
        ModeButtonInit modeButtonInit = modeButton.AddComponent<ModeButtonInit>();
        // Uses the same key that Show reads for the best score, so both show the same stored
        // value.
        modeButtonInit.BestKey = GameConstants.best_score_dashmode;
        modeButtonInit.bestText = Label("ModeBestText", modeButton.transform, "0");

        GameObject overPanel = UI("OverPanel", canvas);
        // The over panel and the stage-finished panel start inactive, so Find misses them until
        // something activates them.
        overPanel.SetActive(false);
        Text bestText = Label("BestText", overPanel.transform, "0");
        GameObject videoButtons = UI("VideoButtons", overPanel.transform);
        // The video button sits in its own group, which gameLogic receives as videoBtGroups.
        MakeButton("VideoButton", videoButtons.transform, gameLogic.watchVideoContinue);
        Button restartButton = MakeButton("RestartButton", overPanel.transform, gameLogic.restartGame);
        Text countdownText = Label("CountdownText", overPanel.transform, "3");

        GameObject stageFinishedPanel = UI("StageFinishedPanel", canvas);
        stageFinishedPanel.SetActive(false);
        Text finishedText = Label("FinishedText", stageFinishedPanel.transform, "");
        ((RectTransform)finishedText.transform).sizeDelta = new Vector2(600f, 120f);

        MakeButton("SettingsButton", canvas, gameLogic.setting);
        Transform buttonPanel = UI("ButtonPanel", canvas).transform;
        // Zero y scale collapses the panel at start, which Show reports as closed; the settings
        // button is outside it and stays reachable.
        buttonPanel.localScale = new Vector3(1f, 0f, 1f);
        MakeButton("LeaderboardButton", buttonPanel, gameLogic.showLeaderboard);
        MakeButton("RemoveAdsButton", buttonPanel, gameLogic.buyRemoveADs);
        MakeButton("RestoreButton", buttonPanel, gameLogic.RestoreIAP);
        MakeButton("RateButton", buttonPanel, gameLogic.rateGame);
        Button soundButton = MakeButton("SoundButton", buttonPanel, gameLogic.setSoundBt);

        gameLogic.materials = colors;
        gameLogic.bgMaterials = backgrounds;
        gameLogic.startPanel = startPanel;
        gameLogic.overPanel = overPanel;
        gameLogic.scoreText = scoreText;
        gameLogic.bestText = bestText;
        gameLogic.videoBtGroups = videoButtons;
        gameLogic.crashSound = new AudioClip("crash");
        gameLogic.scoreSound = new AudioClip("score");
        gameLogic.changeColorSound = new AudioClip("change_color");
        gameLogic.bestSound = new AudioClip("best");
        gameLogic.particle = particle;
        gameLogic.bestParticl = bestParticle;
        gameLogic.boardContainer = boardContainer;
        gameLogic.canvasTransform = canvas;
        gameLogic.restartBt = restartButton.gameObject;
        // ShowStartTime gets the countdown label, which starts at 3.
        gameLogic.ShowStartTime = countdownText;
        gameLogic.addScoreTextPrefab = scoreTip;
        gameLogic.endPoint = endPointRender;
        gameLogic.endPointMaterial = endPointMaterial;
        gameLogic.stageFinishedPanel = stageFinishedPanel;
        gameLogic.finishedText = finishedText;
        gameLogic.buttonPanel = buttonPanel;
        gameLogic.soundBt = soundButton;
        gameLogic.bgRender = background;

        // The creator objects live under the inactive prefab root, so they serve as templates and
        // are neither found nor updated themselves.
        stuffManager.boardPrefab = board.gameObject;
        stuffManager.hardBoardPrefab = hardBoard.gameObject;
        stuffManager.changeColorPrefab = changeColorBoard.gameObject;
        stuffManager.boardContainer = boardContainer;
        stuffManager.endPointBoard = endPoint.transform;

        Child("RequestRateLogic", scene).AddComponent<RequestRateLogic>().canvas = canvas;
        Child("TakeScreenShot", scene).AddComponent<TakeScreenShot>();

        scene.SetActive(true);
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // A child takes on its parent's inactive state, which is what keeps the prefabs and the
        // unfinished scene asleep.
        child.transform.SetParent(parent.transform);
        return child;
    }

    //一块木板：碰撞盒覆盖小球半径处的22.5度圆弧，子物体朝外，供BombBoards取飞出方向
    private static GameObject Piece(string name, GameObject parent, Material material)
    {
        GameObject piece = Child(name, parent);
        piece.AddComponent<MeshRenderer>().material = material;
        BoxCollider box = piece.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0f, -ringRadius);
        // The width is the chord of a 22.5° arc at radius 2.75: 2 × 2.75 × sin 11.25° ≈ 1.07. A
        // depth of 1.5 about z -2.75 spans 2.0 to 3.5 units from the axis.
        box.size = new Vector3(2f * ringRadius * System.MathF.Sin(pieceAngle / 2f * System.MathF.PI / 180f), 0.4f, 1.5f);
        // One unit beyond the ring, at z -3.75, marking the outward direction.
        Child("Outward", piece).transform.localPosition = new Vector3(0f, 0f, -ringRadius - 1f);
        return piece;
    }

    private static GameObject UI(string name, Transform parent)
    {
        // Built with a RectTransform so that layout and sizeDelta apply.
        GameObject ui = new GameObject(name, typeof(RectTransform));
        ui.transform.SetParent(parent);
        return ui;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject button = UI(name, parent);
        button.AddComponent<Image>();
        Button bt = button.AddComponent<Button>();
        // The listener is attached at build time, so the press command's onClick.Invoke runs it.
        bt.onClick.AddListener(onClick);
        return bt;
    }
}
