/*
 * Runs the dash mode's play loop: touches from LeanTouch start a run and rotate the board
 * container, and OnBallCollisionEnter routes each ball hit by the tag of the board group it
 * struck. Play moves through TheGame.Instance.CurrentState: WaitForStart, then Playing on the
 * first touch, then GameOver on a crash or StageFinished at the end board. A crash leads to
 * showOverPanel, and the run resumes through restartGame or the reward-video callback
 * continueGame. A finished stage plays a timed banner whose last step rebuilds the level. Best
 * scores and stages are saved through GamePlayerPrefs, and UI buttons call the public methods.
 */
using DG.Tweening;
using Lean.Touch;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogicDash : GameLogic
{
    /// <summary>
    /// Ball colours. setBallColor uses the same random index to pick the background from
    /// bgMaterials, so bgMaterials needs at least as many entries as this array.
    /// </summary>
    public Material[] materials;

    public Material[] bgMaterials;

    public GameObject startPanel;

    public GameObject overPanel;

    public Text scoreText;

    public Text bestText;

    public GameObject videoBtGroups;

    public AudioClip crashSound;

    public AudioClip scoreSound;

    public AudioClip changeColorSound;

    public ParticleSystem particle;

    public Transform boardContainer;

    public Transform canvasTransform;

    public GameObject restartBt;

    public Text ShowStartTime;

    public ParticleSystem bestParticl;
    public AudioClip bestSound;

    /// <summary>
    /// Instantiated by showScoreTip for each scored hit, and it must carry a TextMesh.
    /// </summary>
    public GameObject addScoreTextPrefab;

    /// <summary>
    /// Takes the ball's material when a stage ends and gets endPointMaterial back when the finished
    /// sequence completes.
    /// </summary>
    public MeshRenderer endPoint;
    public Material endPointMaterial;

    //stage finished
    public GameObject stageFinishedPanel;
    public Text finishedText;

    /// <summary>
    /// Found in Start by the Player tag. The same object must also carry a MeshRenderer, and a
    /// TrailRenderer for setBallColor.
    /// </summary>
    private PlayerController ballController;
    private MeshRenderer ballRender;

    public Transform buttonPanel;

    public Button soundBt;

    private StuffManagerDash stuffManager;
    public MeshRenderer bgRender;
    /// <summary>
    /// Points for the current run. restartGame and a finished stage clear it, but continueGame
    /// keeps it.
    /// </summary>
    private int score;

    /// <summary>
    /// Kept so the next showOverPanel can kill a countdown that is still running.
    /// </summary>
    Sequence restartBtSequence = null;

    /// <summary>
    /// Tells the next setting() call which way to scale buttonPanel.
    /// </summary>
    private bool buttonPanelShowed = false;


    /// <summary>
    /// Every subscription here is removed in OnDisable, so a disabled instance receives no touch,
    /// reward or purchase callbacks.
    /// </summary>
    private void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerMove;

        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(continueGame);

        CrossPlatform.Instance.OnBuyItemFinishedEvent.AddListener(onBuyItemFinished);

        CrossPlatform.Instance.OnIAPRestoreFinishedEvent.AddListener(OnRestoreFinished);

    }

    private void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerMove;

        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(continueGame);

        CrossPlatform.Instance.OnBuyItemFinishedEvent.RemoveListener(onBuyItemFinished);

        CrossPlatform.Instance.OnIAPRestoreFinishedEvent.RemoveListener(OnRestoreFinished);
    }

    // Use this for initialization
    void Start()
    {

        ballController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        ballRender = ballController.gameObject.GetComponent<MeshRenderer>();
        stuffManager = GetComponent<StuffManagerDash>();

        // OnFingerDown leaves this state for Playing on the first touch made outside the GUI.
        TheGame.Instance.CurrentState = GameState.WaitForStart;

        scoreText.text = score.ToString();
        setBallColor();

        AudioManager.Instance.UpdateSoundButton(soundBt);

        ADManager.showBannerAD(true);
    }


    /// <summary>
    /// One random index picks both the ball and the background, so the two match. Random.Range with
    /// ints excludes the upper bound, which keeps the index inside materials. The trail fades from
    /// the colour at half alpha to fully transparent.
    /// </summary>
    private void setBallColor()
    {
        int index = UnityEngine.Random.Range(0, materials.Length);
        Material m = materials[index];
        ballRender.material = m;
        Color c = m.color;
        c.a = 0.5f;
        ballRender.gameObject.GetComponent<TrailRenderer>().startColor = c;
        c.a = 0.0f;
        ballRender.gameObject.GetComponent<TrailRenderer>().endColor = c;

        bgRender.material = bgMaterials[index];

    }

    /// <summary>
    /// Starts a run on a touch that neither began on UI nor is over it. The state changes before
    /// ballController.gameStart, so later input already sees Playing.
    /// </summary>
    void OnFingerDown(LeanFinger finger)
    {
        if (finger.StartedOverGui == false && finger.IsOverGui == false)
        {
            if (TheGame.Instance.CurrentState == GameState.WaitForStart)
            {
                startPanel.SetActive(false);

                TheGame.Instance.CurrentState = GameState.Playing;

                ballController.gameStart();

                ADManager.HideBannerAd();
            }

        }

    }

    /// <summary>
    /// A drag rotates the board container about Y by -0.55 degrees per horizontal pixel, so a
    /// 100-pixel drag to the right turns it 55 degrees the other way. Only works while Playing.
    /// </summary>
    void OnFingerMove(LeanFinger finger)
    {
        if (finger.StartedOverGui == false && finger.IsOverGui == false)
        {
            if (TheGame.Instance.CurrentState == GameState.Playing)
            {
                boardContainer.Rotate(0, finger.ScreenDelta.x * -0.55f, 0);
            }

        }


    }


    /// <summary>
    /// Same start steps as OnFingerDown, taken from a tap gesture.
    /// </summary>
    void OnFingerTap(LeanFinger finger)
    {

        if (finger.StartedOverGui == false && finger.IsOverGui == false)
        {
            if (TheGame.Instance.CurrentState == GameState.WaitForStart)
            {
                startPanel.SetActive(false);

                TheGame.Instance.CurrentState = GameState.Playing;

                ballController.gameStart();

                ADManager.HideBannerAd();


            }


        }





    }

    /// <summary>
    /// Only colliders two levels below a ring count. The collider's parent is a tagged group, and
    /// its grandparent is the ring, which gets the recycle and burst messages. Any other tag,
    /// BlackBoard included, crashes. Points rise by one per stage: at stage 3 a ChangeColor group
    /// gives 3+3-1 = 5, a matching AddScore board 4 and an EmptyBoard 3.
    /// </summary>
    public override void OnBallCollisionEnter(Collider other)
    {
        if (other.transform.parent != null)
        {
            if (other.transform.parent.parent != null)
            {

                if (other.transform.parent.gameObject.CompareTag("ChangeColor"))
                {
                    //change Color
                    AudioManager.Instance.PlaySound(changeColorSound);

                    // The colour changes before the burst below, so the particle takes the new
                    // material.
                    setBallColor();

                    score += 3 + stuffManager.CurrentStage - 1;
                    scoreText.text = score.ToString();

                    showScoreTip("+" + (3 + stuffManager.CurrentStage - 1), other.transform.position.y);

                    stuffManager.riseProgress();

                    Transform parent = other.transform.parent.parent;
                    // SendMessage runs at once. RecycleSameColorBoards pools the hit group and
                    // unparents it before BombBoards runs, so the hit group is not flung with the
                    // others.
                    parent.gameObject.SendMessage("RecycleSameColorBoards", other.transform.parent.gameObject);
                    parent.SendMessage("BombBoards");

                    particle.transform.position = ballRender.transform.position;
                    particle.GetComponent<Renderer>().material = ballRender.material;
                    particle.Play();

                    ballController.Jump();
                }
                else if (other.transform.parent.gameObject.CompareTag("AddScore"))
                {
                    // Color.Equals compares every channel exactly. The board must carry the ball's
                    // current colour, and any other colour crashes.
                    if (ballRender.material.color.Equals(other.gameObject.GetComponent<MeshRenderer>().material.color))
                    {
                        AudioManager.Instance.PlaySound(scoreSound);
                        //success
                        score += 2 + stuffManager.CurrentStage - 1;
                        scoreText.text = score.ToString();

                        showScoreTip("+" + (2 + stuffManager.CurrentStage - 1), other.transform.position.y);

                        stuffManager.riseProgress();

                        Transform parent = other.transform.parent.parent;
                        parent.gameObject.SendMessage("RecycleSameColorBoards", other.transform.parent.gameObject);
                        parent.SendMessage("BombBoards");

                        particle.transform.position = ballRender.transform.position;
                        particle.GetComponent<Renderer>().material = ballRender.material;
                        particle.Play();

                        ballController.Jump();

                    }
                    else
                    {
                        //crash
                        crash();
                    }
                }
                else if (other.transform.parent.gameObject.CompareTag("EmptyBoard"))
                {
                    // An empty board never crashes, and it triggers no jump or particle.
                    AudioManager.Instance.PlaySound(scoreSound);
                    //success
                    score += 1 + stuffManager.CurrentStage - 1;
                    scoreText.text = score.ToString();

                    showScoreTip("+" + (1 + stuffManager.CurrentStage - 1), other.transform.position.y);

                    stuffManager.riseProgress();

                    Transform parent = other.transform.parent.parent;
                    parent.gameObject.SendMessage("RecycleSameColorBoards", other.transform.parent.gameObject);
                    parent.SendMessage("BombBoards");
                }
                else if (other.transform.parent.gameObject.CompareTag("EndPointBoard"))
                {
                    //end one stage
                    TheGame.Instance.CurrentState = GameState.StageFinished;

                    ballRender.gameObject.SetActive(false);

                    endPoint.material = ballRender.material;

                    particle.transform.position = ballRender.transform.position;
                    particle.GetComponent<Renderer>().material = ballRender.material;
                    particle.Play();

                    showFinishedPanel();

                }
                else
                {
                    crash();
                }
            }



        }
    }

    /// <summary>
    /// Saves the best stage and best score, then plays a timed banner. After 1 s the panel appears;
    /// the text slides in over 0.3 s, stays 1 s and slides out over 1 s; a final callback then
    /// resets the run for the next stage.
    /// </summary>
    private void showFinishedPanel()
    {
        ADManager.showBannerAD(true);

        AudioManager.Instance.PlaySound(bestSound);

        int bestStage = GamePlayerPrefs.GetInt("best_stage", 0);
        if (stuffManager.CurrentStage > bestStage)
        {
            GamePlayerPrefs.SetInt("best_stage", stuffManager.CurrentStage);
            CrossPlatform.Instance.PostScore(stuffManager.CurrentStage, "LEADERBOARD_STAGE_ID");

            // Asks for a rating only on a new best stage of 1, 5, 9 and so on, where stage % 4 ==
            // 1.
            if (stuffManager.CurrentStage % 4 == 1)
            {
                RequestRateLogic.showRateDialog(canvasTransform);
            }
        }

        int best = GamePlayerPrefs.GetInt("best_score_dashmode", 0);
        if (score > best)
        {
            GamePlayerPrefs.SetInt("best_score_dashmode", score);
            CrossPlatform.Instance.PostScore(score, "LEADERBOARD_SCORE_ID");
        }

        RectTransform rt = (RectTransform)finishedText.transform;
        // Places the text just past the left edge. With a 1080-pixel screen and 600-wide text, x =
        // -540 - 400 = -940.
        rt.anchoredPosition = new Vector2(-1f * Screen.width / 2 - rt.rect.width * 2 / 3, 0);


        Sequence s = DOTween.Sequence();
        s.AppendInterval(1.0f);
        s.AppendCallback(() =>
        {
            stageFinishedPanel.SetActive(true);
            // The stage number fills the first placeholder of the translated format string.
            finishedText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("StageFinished"), stuffManager.CurrentStage);
        });
        s.Append(rt.DOLocalMoveX(0f, 0.3f));
        s.AppendInterval(1.0f);
        s.Append(rt.DOLocalMoveX(Screen.width + rt.rect.width * 2 / 3, 1f));
        s.AppendCallback(() =>
        {
            score = 0;
            scoreText.text = score.ToString();
            ballRender.gameObject.SetActive(true);

            endPoint.material = endPointMaterial;

            setBallColor();

            // promoteStage runs before resetGame, so the reset works with the next stage number.
            stuffManager.promoteStage();
            stuffManager.resetGame();

            stageFinishedPanel.SetActive(false);

            ADManager.HideBannerAd();
        });


    }

    /// <summary>
    /// Sets GameOver before the effects, so drag input stops at once. The burst copies the ball's
    /// material before the ball is hidden.
    /// </summary>
    private void crash()
    {
        AudioManager.Instance.PlaySound(crashSound);


        TheGame.Instance.CurrentState = GameState.GameOver;

        particle.transform.position = ballRender.transform.position;
        particle.GetComponent<Renderer>().material = ballRender.material;
        ballRender.gameObject.SetActive(false);

        particle.Play();

        ballController.gameOver();

        // Invoke finds the method by name, so renaming showOverPanel means changing this string
        // too.
        Invoke("showOverPanel", 1f);

    }

    /// <summary>
    /// Shows a floating +N label under boardContainer, so it turns with the boards. It appears at
    /// the hit height, rises 3 units in 0.2 s, stays 1 s and is destroyed.
    /// </summary>
    private void showScoreTip(string text, float posY)
    {
        GameObject tip = Instantiate(addScoreTextPrefab);
        tip.transform.SetParent(boardContainer);
        tip.transform.position = new Vector3(tip.transform.position.x, posY, tip.transform.position.z);
        tip.GetComponent<TextMesh>().text = text;

        Sequence s = DOTween.Sequence();
        s.Append(tip.transform.DOMoveY(tip.transform.position.y + 3f, 0.2f));
        s.AppendInterval(1f);
        s.AppendCallback(() =>
        {
            Destroy(tip);
        });




    }


    /// <summary>
    /// First kills any countdown left from an earlier game over. If a reward ad is available, the
    /// continue buttons show and a 3-2-1 countdown of one second per step runs before the restart
    /// button scales in over 0.2 s. Otherwise the restart button appears at once.
    /// </summary>
    private void showOverPanel()
    {

        overPanel.SetActive(true);

        videoBtGroups.SetActive(false);

        if (restartBtSequence != null)
        {
            restartBtSequence.Kill();
        }
        restartBt.transform.localScale = Vector3.zero;
        ShowStartTime.text = "3";
        ShowStartTime.gameObject.SetActive(true);

        if (ADManager.HasRewardAD())
        {
            videoBtGroups.SetActive(true);

            restartBtSequence = DOTween.Sequence();
            restartBtSequence.AppendInterval(1f);
            restartBtSequence.AppendCallback(() =>
            {
                ShowStartTime.text = "2";

            });
            restartBtSequence.AppendInterval(1f);
            restartBtSequence.AppendCallback(() =>
            {
                ShowStartTime.text = "1";

            });
            restartBtSequence.AppendInterval(1f);
            restartBtSequence.AppendCallback(() =>
            {
                ShowStartTime.gameObject.SetActive(false);

            });
            restartBtSequence.Append(restartBt.transform.DOScale(1f, 0.2f));
        }
        else
        {
            restartBt.transform.localScale = new Vector3(1f, 1f, 1f);
            ShowStartTime.gameObject.SetActive(false);
        }

        ADManager.showBannerAD(true);

        int best = GamePlayerPrefs.GetInt("best_score_dashmode", 0);
        bestText.text = best.ToString();

        // Counts new best scores. Each third one (count reaching 3) resets the counter and asks
        // for a rating.
        int count = GamePlayerPrefs.GetInt("best_count_dashmode", 0);

        // bestText shows the stored best unless this run beats it.
        if (score > best)
        {
            GamePlayerPrefs.SetInt("best_score_dashmode", score);
            bestText.text = score.ToString();
            CrossPlatform.Instance.PostScore(score, "LEADERBOARD_SCORE_ID");


            count++;
            GamePlayerPrefs.SetInt("best_count_dashmode", count);
            if (count > 2)
            {
                GamePlayerPrefs.SetInt("best_count_dashmode", 0);
                RequestRateLogic.showRateDialog(canvasTransform);
            }

            AudioManager.Instance.PlaySound(bestSound);
            bestParticl.Play();
        }




    }

    /// <summary>
    /// Button handler that clears the score, shows and recolours the ball, and rebuilds the level
    /// through stuffManager.resetGame. It then goes back to the start panel and collapses the
    /// settings panel so the next setting() call opens it.
    /// </summary>
    public void restartGame()
    {
        AudioManager.Instance.PlayClickSound();

        score = 0;
        scoreText.text = score.ToString();
        ballRender.gameObject.SetActive(true);

        setBallColor();

        stuffManager.resetGame();

        startPanel.SetActive(true);

        overPanel.SetActive(false);

        buttonPanel.localScale = new Vector3(0f, 0f, 1f);
        buttonPanelShowed = false;

        ADManager.ShowScreenAD(false);

    }

    /// <summary>
    /// Reward-video callback. It keeps the score, shows the ball again and leaves resuming play to
    /// stuffManager.continueGame.
    /// </summary>
    private void continueGame()
    {
        ballRender.gameObject.SetActive(true);

        stuffManager.continueGame();

        overPanel.SetActive(false);
    }

    public void watchVideoContinue()
    {
        AudioManager.Instance.PlayClickSound();

        ADManager.ShowRewardAD();


    }

    public void showLeaderboard()
    {
        AudioManager.Instance.PlayClickSound();

        CrossPlatform.Instance.ShowLeaderboard("LEADERBOARD_SCORE_ID");

    }

    public void setting()
    {
        AudioManager.Instance.PlayClickSound();

        // Stops any running scale tween, so quick repeated taps don't leave two tweens fighting.
        buttonPanel.DOKill();

        if (buttonPanelShowed)
        {
            buttonPanelShowed = false;
            // Collapses the panel to zero height, while restartGame hides it by zeroing both width
            // and height.
            buttonPanel.DOScale(new Vector3(1f, 0f, 1f), 0.2f);
        }
        else
        {
            buttonPanelShowed = true;
            buttonPanel.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
        }


    }

    public void buyRemoveADs()
    {
        AudioManager.Instance.PlayClickSound();

        CrossPlatform.Instance.BuyItem("helix.switch.removeads");
    }

    public void RestoreIAP()
    {
        AudioManager.Instance.PlayClickSound();
        CrossPlatform.Instance.RestoreItems();
    }

    public void rateGame()
    {
        AudioManager.Instance.PlayClickSound();

        CrossPlatform.Instance.RateGame("com.example.towerjump");
    }

    public void setSoundBt()
    {
        AudioManager.Instance.PlayClickSound();
        AudioManager.Instance.SetSound(soundBt);
    }






    /// <summary>
    /// A purchase or a restore, whatever id it reports, turns ads off the same way.
    /// </summary>
    public void onBuyItemFinished(string itemsId)
    {

        ADManager.CloseAllADForever();
        ADManager.HideBannerAd();
    }

    public void OnRestoreFinished(string ids)
    {
        ADManager.CloseAllADForever();
        ADManager.HideBannerAd();
    }
}
