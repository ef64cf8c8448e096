/*
 * Exercises the game end to end through the host: each test wipes the saved prefs, rebuilds the
 * scene with a fixed random seed, then drives it with Program.Run commands (tap, drag, wait,
 * press, key) and checks scene objects, UI texts, PlayerPrefs and the console output. The Engine
 * scene, PlayerPrefs file, Random generator and Console writer are all static, so the assembly
 * attribute turns off parallel tests to keep runs from mixing. Pass and Crash steer the falling
 * ball by turning the column under it and stepping frames, which lets tests reach scoring, game
 * over and stage end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game fresh, as the host does, and plays it through the host's commands.
public class GameTests
{
    /// <summary>
    /// Load points Console at this writer, so every Debug.Log from the game and every logged plugin
    /// call lands here until Log() drains it.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Set by each Load from the Player tag after the first frame; tests keep reading its position
    /// even after a crash removes the tagged object.
    /// </summary>
    private Transform ball;

    private StuffManagerDash stuffManager;

    /// <summary>
    /// The stage is saved before loading so the scene builds that stage; the seed fixes which
    /// boards appear.
    /// </summary>
    private void Start(int stage = 1, int seed = 1, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        ClearPrefs(stage);
        Load(seed, platform);
    }

    /// <summary>
    /// DeleteAll empties the prefs file in the working folder, so best scores, sound and ad flags
    /// from earlier tests do not carry over.
    /// </summary>
    private static void ClearPrefs(int stage)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt(GameConstants.key_current_stage, stage);
    }

    // A new start of the game, with what it has saved so far.
    private void Load(int seed = 1, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Engine.ClearScene();
        // Seeding before GameScene.Load makes the board layout repeat for the same seed.
        UnityEngine.Random.InitState(seed);
        Application.platform = platform;
        // Output is captured before the scene loads so startup calls such as GameSartupFinished
        // can be asserted; the clear drops anything written earlier.
        Console.SetOut(log);
        log.GetStringBuilder().Clear();
        GameScene.Load();
        Engine.RunFrame(Program.FrameTime);
        ball = GameObject.FindWithTag(GameTags.Player).transform;
        stuffManager = GameObject.Find("GameLogic").GetComponent<StuffManagerDash>();
    }

    private static void Run(string command)
    {
        // Program.Run answers null when the command succeeded; any other answer fails the test.
        Assert.Null(Program.Run(command));
    }

    private static GameState State
    {
        get { return TheGame.Instance.CurrentState; }
    }

    private static string Text(string name)
    {
        return Program.TextOf(name);
    }

    /// <summary>
    /// Returns the output since the last call and empties it, so each assertion sees only what
    /// happened after the previous Log().
    /// </summary>
    private string Log()
    {
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>
    /// The pieces the ball falls through without ending the round: its own colour, empty,
    /// change-colour and the end board.
    /// </summary>
    private bool Passable(string piece)
    {
        return piece == Program.BallColor() || piece == "empty" || piece == "change" || piece == "end";
    }

    // Turns the nearest piece that `wanted` picks under the ball, as a player would by dragging,
    // then lets the ball fall until it is below that board or the round is over.
    private string Pass(Func<string, bool> wanted)
    {
        // Sixteen piece names around the board below the ball, index 0 directly under it; height
        // is that board's y.
        string[] pieces = Program.PiecesBelowBall(out float height);
        // Indices 0 to 8 stay as forward turns and 9 to 15 become -7 to -1, then the smallest
        // absolute turn wins; for matches at 3 and 14, 14 maps to -2 and is chosen. The stable
        // sort keeps +1 ahead of -1 on a tie, and First throws if no piece matches.
        int steps = Enumerable.Range(0, 16).Where(i => wanted(pieces[i])).Select(i => i <= 8 ? i : i - 16).OrderBy(Math.Abs).First();
        if (steps != 0)
        {
            Run("drag " + (steps * Program.PieceDrag).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        // Stops when the ball is 0.3 below the board, the state leaves Playing, or after 600
        // frames.
        for (int frame = 0; frame < 600 && State == GameState.Playing && ball.position.y > height - 0.3f; frame++)
        {
            Engine.RunFrame(Program.FrameTime);
        }
        // Maps the signed turn back to an index, so -2 gives piece 14.
        return pieces[(steps + 16) % 16];
    }

    private void Crash()
    {
        // Aims at the nearest piece that is neither passable nor a gap; the state must then be
        // GameOver.
        Pass(piece => !Passable(piece) && piece != "gap");
        Assert.Equal(GameState.GameOver, State);
    }

    [Fact]
    public void StartBuildsTheSavedStage()
    {
        // Saved stage 3 and best score 42 must show up in the built scene.
        ClearPrefs(3);
        PlayerPrefs.SetInt(GameConstants.best_score_dashmode, 42);
        Load();
        string log = Log();
        Assert.Contains("BasePlatformUtils.GameSartupFinished", log);
        Assert.Contains("BasePlatformUtils.InitAD", log);
        Assert.Contains("BasePlatformUtils.LoginGameCenter", log);
        Assert.Contains("BasePlatformUtils.ShowBannerAD", log);
        Assert.NotNull(AudioManager.Instance);
        Assert.NotNull(GameObject.Find("CrossPlatform"));
        Assert.NotNull(GameObject.Find("LeanLocalization"));
        Assert.Equal("3", Text("CurrentStage"));
        // The target stage is the current one plus one.
        Assert.Equal("4", Text("TargetStage"));
        Assert.Equal(0f, GameObject.Find("ProgressBar").GetComponent<Image>().fillAmount);
        // Stage 3 has 20 boards spaced 4.5 apart below the first at -6.9, so the end point sits at
        // -96.9.
        Assert.Equal(-6.9f - 4.5f * 20, GameObject.Find("EndPoint").transform.position.y, 3);
        // Only four boards exist in the container at the start.
        Assert.Equal(4, GameObject.Find("BoardContainer").transform.childCount);
        string color = Program.BallColor();
        Assert.Equal(color + "_background", GameObject.Find("Background").GetComponent<MeshRenderer>().material.name);
        Assert.True(Program.Visible("StartPanel"));
        Assert.Equal("42", Text("ModeBestText"));
        Assert.Equal(GameState.WaitForStart, State);
    }

    [Fact]
    public void TapStartsTheRound()
    {
        Start();
        Run("tap");
        Assert.Equal(GameState.Playing, State);
        Assert.False(Program.Visible("StartPanel"));
        Assert.Contains("BasePlatformUtils.HideBannerAD", Log());
        Run("wait 1.5");
        // The ball starts at -3.8 and must have fallen below that within 1.5 s.
        Assert.True(ball.position.y < -3.8f);
    }

    [Fact]
    public void TapWhilePlayingJumps()
    {
        Start();
        Run("tap");
        Run("wait 0.8");
        float height = ball.position.y;
        // Drains the log so "play jump" can only come from the second tap.
        Log();
        Run("tap");
        Run("wait 0.1");
        Assert.Contains("play jump", Log());
        Assert.True(ball.position.y > height + 0.3f);
    }

    [Fact]
    public void DragTurnsTheColumn()
    {
        Start();
        Run("tap");
        string[] before = Program.PiecesBelowBall(out _);
        Run("drag " + Program.PieceDrag.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // One PieceDrag shifts the column by one: piece 1 comes under the ball and piece 0 goes to
        // the end.
        Assert.Equal(before.Skip(1).Append(before[0]), Program.PiecesBelowBall(out _));
    }

    [Fact]
    public void TheColumnGrowsBelowTheFallingBall()
    {
        // Stage 7 with seed 10 gives hard and change-colour boards among the first eight.
        Start(stage: 7, seed: 10);
        Transform blackBoard = GameObject.Find("BlackBoard").transform;
        float angle = blackBoard.eulerAngles.y;
        Run("tap");
        Assert.NotEqual(angle, blackBoard.eulerAngles.y);
        Transform container = GameObject.Find("BoardContainer").transform;
        for (int board = 0; board < 8; board++)
        {
            Pass(Passable);
        }
        Assert.Equal(GameState.Playing, State);
        float camera = GameObject.Find("Main Camera").transform.position.y;
        // After eight passes the camera has followed the ball below six board spacings under -0.3.
        Assert.True(camera < -0.3f - 4.5f * 6);
        // Active boards carrying a board script; other children are left out.
        Transform[] boards = Enumerable.Range(0, container.childCount).Select(container.GetChild)
            .Where(b => b.gameObject.activeSelf && b.GetComponent<MonoBehaviour>() != null).ToArray();
        // No active board is more than one spacing above the camera, and some lie over four
        // spacings below it, so boards keep being added below the ball.
        Assert.True(boards.Max(b => b.position.y) <= camera + 4.5f);
        Assert.True(boards.Min(b => b.position.y) < camera - 4.5f * 4);
        Transform[] created = Enumerable.Range(0, container.childCount).Select(container.GetChild).ToArray();
        Assert.Contains(created, b => b.GetComponent<HardBoardCreator>() != null);
        Assert.Contains(created, b => b.GetComponent<ChangeColorBoardCreator>() != null);
        // A board prefab given more than five colours still makes its ring from five of them.
        BoardCreator creator = UnityEngine.Object.Instantiate(stuffManager.boardPrefab).GetComponent<BoardCreator>();
        creator.allMaterials = creator.allMaterials.Append(new Material("extra", default(Color))).ToArray();
        creator.init();
        // Sums pieces across every child not tagged BlackBoard; the ring must still hold 16.
        Assert.Equal(16, Enumerable.Range(0, creator.transform.childCount).Select(creator.transform.GetChild).Where(b => !b.gameObject.CompareTag("BlackBoard")).Sum(b => b.childCount));
        // The scene loads again after boards went back into the static pools.
        Load(seed: 10);
        Assert.Equal(4, GameObject.Find("BoardContainer").transform.childCount);
    }

    [Fact]
    public void APieceOfTheBallsColourScores()
    {
        Start();
        Run("tap");
        // Taken before passing, so the check below sees that board's pieces removed once scored.
        Transform board = GameObject.Find("BoardContainer").transform.GetChild(0);
        Pass(piece => piece == Program.BallColor());
        // A piece of the ball's colour scores 2 on stage 1.
        Assert.Equal("2", Text("Score"));
        Assert.Equal("+2", GameObject.Find("ScoreTip(Clone)").GetComponent<TextMesh>().text);
        // Progress moves one board of 20 per pass.
        Assert.Equal(1f / 20, GameObject.Find("ProgressBar").GetComponent<Image>().fillAmount);
        Assert.Equal(0, board.childCount);
        Assert.True(GameObject.Find("Particle").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("play score", Log());
    }

    [Fact]
    public void AChangeColourBoardScoresAndRecolours()
    {
        Start();
        Run("tap");
        // Passes boards until a change-colour piece lies under the ball.
        while (!Program.PiecesBelowBall(out _).Contains("change"))
        {
            Pass(Passable);
        }
        int score = int.Parse(Text("Score"));
        Log();
        Pass(piece => piece == "change");
        Assert.Equal(score + 3, int.Parse(Text("Score")));
        Assert.Contains("play change_color", Log());
        Assert.Equal(Program.BallColor() + "_background", GameObject.Find("Background").GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void AnEmptyPieceScoresOne()
    {
        Start();
        Run("tap");
        Transform board = GameObject.Find("BoardContainer").transform.GetChild(0);
        Log();
        Pass(piece => piece == "empty");
        Assert.Equal("1", Text("Score"));
        Assert.Equal(0, board.childCount);
        // Passing an empty piece must not trigger a jump sound.
        Assert.DoesNotContain("play jump", Log());
    }

    [Fact]
    public void AWrongPieceEndsTheRound()
    {
        ClearPrefs(1);
        // A saved count of 2 before loading; after this game over it is reset to 0 and the rate
        // panel shows.
        PlayerPrefs.SetInt(GameConstants.best_count_dashmode, 2);
        Load();
        Run("tap");
        // The first pass scores 2, which becomes the best score and best text.
        Pass(piece => piece == Program.BallColor());
        Crash();
        Assert.Null(GameObject.FindWithTag(GameTags.Player));
        Run("wait 0.9");
        // The over panel appears between 0.9 s and 1.1 s after the crash.
        Assert.False(Program.Visible("OverPanel"));
        Run("wait 0.2");
        Assert.True(Program.Visible("OverPanel"));
        Assert.Equal("2", Text("BestText"));
        // The countdown starts at 3, drops to 2 a second later, and is hidden by 4.3 s when the
        // restart button reaches full scale.
        Assert.Equal("3", Text("CountdownText"));
        Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.best_score_dashmode));
        Assert.Contains("BasePlatformUtils.PostScore", Log());
        Assert.True(Program.Visible("RequestLikePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.best_count_dashmode));
        Run("wait 1");
        Assert.Equal("2", Text("CountdownText"));
        Assert.Equal(0f, GameObject.Find("RestartButton").transform.localScale.x);
        Run("wait 2.3");
        Assert.False(Program.Visible("CountdownText"));
        Assert.Equal(1f, GameObject.Find("RestartButton").transform.localScale.x);
    }

    [Fact]
    public void TheEndBoardFinishesTheStage()
    {
        Start();
        Run("tap");
        // Twenty boards plus the end board, stopping early once the state changes.
        for (int board = 0; board < 21 && State == GameState.Playing; board++)
        {
            Pass(Passable);
        }
        Assert.Equal(GameState.StageFinished, State);
        string log = Log();
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.best_stage));
        Assert.Contains("BasePlatformUtils.PostScore", log);
        Assert.True(Program.Visible("RequestLikePanel"));
        // The finished text shows by 1.5 s; by 3.5 s the panel closes and the next stage is saved
        // and shown with a zero score.
        Run("wait 1.5");
        Assert.Equal("Stage 1 finished!", Text("FinishedText"));
        Run("wait 2");
        Assert.False(Program.Visible("StageFinishedPanel"));
        Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.key_current_stage));
        Assert.Equal("2", Text("CurrentStage"));
        Assert.Equal("3", Text("TargetStage"));
        Assert.Equal(GameState.WaitForStart, State);
        Assert.Equal("0", Text("Score"));
    }

    [Fact]
    public void RestartStartsANewRound()
    {
        Start();
        Run("tap");
        Crash();
        // 4.5 s lets the countdown run out so the restart button is shown.
        Run("wait 4.5");
        Log();
        Run("press RestartButton");
        Assert.Contains("BasePlatformUtils.ShowScreenAD", Log());
        Assert.Equal(GameState.WaitForStart, State);
        Assert.True(Program.Visible("StartPanel"));
        Assert.False(Program.Visible("OverPanel"));
        Assert.Equal(-3.8f, ball.position.y, 3);
        Program.PiecesBelowBall(out float height);
        // After restart the column is back at its start: ball at -3.8, first board at -6.9.
        Assert.Equal(-6.9f, height, 3);
    }

    [Fact]
    public void AVideoBringsTheBallBack()
    {
        Start();
        Run("tap");
        Crash();
        float height = ball.position.y;
        // 1.2 s so the over panel, which opens by 1.1 s, is up before the video button is pressed.
        Run("wait 1.2");
        Run("press VideoButton");
        Assert.Contains("BasePlatformUtils.ShowRewardAD", Log());
        Assert.False(Program.Visible("OverPanel"));
        Assert.Equal(GameState.WaitForStart, State);
        // The ball comes back 3.2 above where it crashed and waits for a tap.
        Assert.Equal(height + 3.2f, GameObject.FindWithTag(GameTags.Player).transform.position.y, 3);
        Run("tap");
        Assert.Equal(GameState.Playing, State);
    }

    [Fact]
    public void TheLeaderboardButtonShowsTheLeaderboard()
    {
        Start();
        Run("press LeaderboardButton");
        Assert.Contains("BasePlatformUtils.ShowLeaderboard", Log());
    }

    [Fact]
    public void SettingsOpensAndClosesTheButtonPanel()
    {
        Start();
        Transform panel = GameObject.Find("ButtonPanel").transform;
        Run("press SettingsButton");
        Run("wait 0.3");
        // The panel is fully open 0.3 s after the first press and closed 0.3 s after the second.
        Assert.Equal(1f, panel.localScale.y);
        Run("press SettingsButton");
        Run("wait 0.3");
        Assert.Equal(0f, panel.localScale.y);
    }

    [Fact]
    public void RemoveAdsAndRestoreCloseAds()
    {
        foreach (string button in new[] { "RemoveAdsButton", "RestoreButton" })
        {
            // Each button is tried from fresh prefs; on the desktop platform both mark ads as
            // removed and close the loading dialog.
            Start();
            Run("press " + button);
            string log = Log();
            Assert.Contains(button == "RestoreButton" ? "BasePlatformUtils.RestoreItems" : "BasePlatformUtils.BuyItem", log);
            Assert.Contains("BasePlatformUtils.HideBannerAD", log);
            Assert.False(Program.Visible("ScreenADLoaddingDialog"));
            Assert.Equal(1, PlayerPrefs.GetInt(ADManager.KEY_AD_REMOVED));
        }
    }

    [Fact]
    public void TheRateButtonAsksToRate()
    {
        Start();
        Run("press RateButton");
        Assert.Contains("BasePlatformUtils.RateGame", Log());
    }

    [Fact]
    public void TheSoundButtonTurnsSoundOff()
    {
        Start();
        Run("press SoundButton");
        Assert.Equal("sound_off", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt(AudioManager.KEY_SOUND_ON));
        Log();
        Run("tap");
        Run("press SettingsButton");
        Assert.DoesNotContain("play ", Log());
        Run("press SoundButton");
        Assert.Equal("sound_on", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheRatePanelAsksOnTheThirdStart()
    {
        Start();
        // Start counts as the first start, so the panel is still hidden on the second and shown on
        // the third.
        Load();
        Assert.False(Program.Visible("RequestLikePanel"));
        Load();
        Run("press DontLikeButton");
        Assert.False(Program.Visible("RequestLikePanel"));
        Transform canvas = GameObject.Find("Canvas").transform;
        // Called directly to show the panel again and walk the Like path to NoThanks, then to
        // RateNow.
        RequestRateLogic.showRateDialog(canvas);
        Run("press LikeButton");
        Assert.False(Program.Visible("RequestLikePanel"));
        Run("press NoThanksButton");
        Assert.False(Program.Visible("RequestRatePage"));
        RequestRateLogic.showRateDialog(canvas);
        Run("press LikeButton");
        Log();
        Run("press RateNowButton");
        Assert.False(Program.Visible("RequestRatePage"));
        Assert.Contains("BasePlatformUtils.RateGame", Log());
        Assert.Equal(1, PlayerPrefs.GetInt(RequestRateLogic.KEY_HAS_RATED));
    }

    [Fact]
    public void KeySSavesAScreenshot()
    {
        Start();
        const string folder = "/Users/devuser/Desktop";
        // The topmost folder that the test makes, and removes again, if the path is missing.
        string made = Directory.Exists(folder) ? null : folder;
        // Walks up to the topmost missing folder, so deleting it afterwards removes every folder
        // the test created.
        while (made != null && !Directory.Exists(Path.GetDirectoryName(made)))
        {
            made = Path.GetDirectoryName(made);
        }
        Directory.CreateDirectory(folder);
        // Files already there are excluded so only the new screenshot is checked.
        string[] before = Directory.GetFiles(folder, "screenshot*.png");
        try
        {
            Run("key S");
            string shot = Assert.Single(Directory.GetFiles(folder, "screenshot*.png").Except(before));
            // The file must start with the PNG signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
            File.Delete(shot);
        }
        finally
        {
            if (made != null)
            {
                Directory.Delete(made, true);
            }
        }
        // Only when the folder was created and removed again can the missing-folder error be
        // checked.
        if (made != null)
        {
            Run("key S");
            Assert.Contains("Error: Failed to store screen shot", Log());
        }
    }

    [Fact]
    public void AndroidGoesThroughTheJavaPlugin()
    {
        Start(platform: RuntimePlatform.Android);
        const string plugin = "AndroidJavaClass com.commons.unityplugin.UtilsForUnity.";
        string log = Log();
        Assert.Contains(plugin + "GameSartupFinished()", log);
        // Arguments are logged through their string form, so the boolean shows as True.
        Assert.Contains(plugin + "ShowBannerAD(True)", log);
        Run("tap");
        Crash();
        Run("wait 1.1");
        // The plugin call answers false here, so no countdown or video button shows and restart is
        // offered at once.
        Assert.Contains(plugin + "HasRewardAD()", Log());
        Assert.False(Program.Visible("CountdownText"));
        Assert.False(Program.Visible("VideoButton"));
        Assert.Equal(1f, GameObject.Find("RestartButton").transform.localScale.x);
        Run("press RemoveAdsButton");
        // The plugin never calls back, so the loading dialog stays and ads are not marked removed.
        Assert.Contains(plugin + "BuyItem(helix.switch.removeads)", Log());
        Assert.True(Program.Visible("ScreenADLoaddingDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt(ADManager.KEY_AD_REMOVED));
    }

    [Fact]
    public void TheTypeMixGrowsWithTheStage()
    {
        StageBoardListIndexCreator creator = new StageBoardListIndexCreator();
        UnityEngine.Random.InitState(1);
        // The highest board type index for each stage; index 0 is unused.
        int[] highest = { 0, 0, 1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9 };
        for (int stage = 1; stage < highest.Length; stage++)
        {
            creator.initBoardsIndexList(stage);
            // 2000 draws are enough to meet every type; the distinct set must be exactly 0 to the
            // highest.
            int[] types = Enumerable.Range(0, 2000).Select(i => creator.GetRandomBoardIndex()).Distinct().OrderBy(t => t).ToArray();
            Assert.Equal(Enumerable.Range(0, highest[stage] + 1), types);
        }
    }

    [Fact]
    public void BoardTotalsGrowFromStage12()
    {
        foreach (int stage in new[] { 11, 12, 15 })
        {
            Start(stage);
            // From stage 12 one board is added per stage: stage 15 has 24 boards, putting the end
            // at -114.9.
            int total = stage < 12 ? 20 : 20 + stage - 11;
            Assert.Equal(-6.9f - 4.5f * total, GameObject.Find("EndPoint").transform.position.y, 3);
        }
    }

    [Fact]
    public void ScoresGrowWithTheStage()
    {
        Start(stage: 5);
        Run("tap");
        for (int board = 0; board < 6; board++)
        {
            int score = int.Parse(Text("Score"));
            string piece = Pass(Passable);
            int points = piece == "empty" ? 1 : piece == "change" ? 3 : 2;
            // On stage 5 every pass adds 4 on top of the piece's own points of 1, 2 or 3.
            Assert.Equal(score + points + 4, int.Parse(Text("Score")));
        }
    }

    [Fact]
    public void RecycledBoardsReturnToTheirOwnPools()
    {
        Start(stage: 11, seed: 2);
        Run("tap");
        while (State == GameState.Playing)
        {
            Pass(Passable);
        }
        Run("wait 4.5");
        Run("press RestartButton");
        var pools = new[] { ("boardPool", typeof(BoardCreator)), ("hardBoardPool", typeof(HardBoardCreator)), ("changeColorPool", typeof(ChangeColorBoardCreator)) };
        foreach ((string field, Type creator) in pools)
        {
            // Reads each private pool by reflection; IsType demands the exact script type, so a
            // board in the wrong pool fails.
            var pool = (System.Collections.Generic.List<GameObject>)typeof(StuffManagerDash).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(stuffManager);
            Assert.NotEmpty(pool);
            Assert.All(pool, board => Assert.IsType(creator, board.GetComponent<MonoBehaviour>()));
        }
    }

    [Fact]
    public void TheRatingIsAskedOnStarts3_9_18_27UntilRated()
    {
        Start();
        // Starts 2 to 27, one Load each, after Start as start 1; the panel must show only on 3, 9,
        // 18 and 27.
        int[] asked = Enumerable.Range(2, 26).Where(start =>
        {
            Load();
            return Program.Visible("RequestLikePanel");
        }).ToArray();
        Assert.Equal(new[] { 3, 9, 18, 27 }, asked);
        Run("press LikeButton");
        Run("press RateNowButton");
        // Once rated, 27 further starts never show the panel.
        for (int start = 0; start < 27; start++)
        {
            Load();
            Assert.False(Program.Visible("RequestLikePanel"));
        }
    }

    [Fact]
    public void AdsStayRemoved()
    {
        Start();
        Run("press RemoveAdsButton");
        Load();
        Assert.DoesNotContain("BasePlatformUtils.ShowBannerAD", Log());
        Run("tap");
        Crash();
        Run("wait 4.5");
        Run("press RestartButton");
        string log = Log();
        Assert.DoesNotContain("BasePlatformUtils.ShowBannerAD", log);
        Assert.DoesNotContain("BasePlatformUtils.ShowScreenAD", log);
        // Even with ads removed the reward ad is still queried after game over.
        Assert.Contains("BasePlatformUtils.HasRewardAD", log);
    }

    [Fact]
    public void SoundStaysOff()
    {
        Start();
        Run("press SoundButton");
        Load();
        Assert.Equal("sound_off", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        Run("tap");
        Run("press SettingsButton");
        // With sound off, tapping and pressing settings must play no sound after a reload.
        Assert.DoesNotContain("play ", Log());
    }
}
