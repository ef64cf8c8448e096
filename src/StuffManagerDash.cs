/*
 * Runs the board column for one stage. It spawns boards straight down from y = −6.9 at 4.5-unit
 * steps and draws each board's type from StageBoardListIndexCreator. After every 1 to 5 regular
 * boards it inserts a change-colour board, and it keeps three tag-keyed pools for reuse. Start and
 * resetGame set up in the same order: stage and board total, progress bar, end board, type list,
 * change-colour counter, then the first four boards. While playing, Update moves the camera down
 * after the ball, then adds at most one board below and recycles at most one above per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StuffManagerDash : MonoBehaviour {
    //木板预制体
    public GameObject boardPrefab;
    //带hp的木板预制体的
    public GameObject hardBoardPrefab;
    //变色预制体，透明色或白色
    public GameObject changeColorPrefab;
    //木板容器
    public Transform boardContainer;
    //玩家坐标
    public static Transform playerTransform;
    //终点木板
    public Transform endPointBoard;

    //每轮基础的木板数量
    public int baseBoardCount = 20;

    //当前关卡
    public int CurrentStage
    {
        get
        {
            return currentStage;
        }
    }
    //关卡文本
    public Text currentStageText;
    //目标关卡文本
    public Text targetStageText;
    //进度条
    public Image progressBar;
    //摄像机
    private Transform cameraTransform;
    //摄像机偏移量
    private Vector3 cameraOffset = new Vector3(0, 0, -11f);
    //木板回收对象池
    private List<GameObject> boardPool = new List<GameObject>();
    //木板队列
    private List<Transform> boardList = new List<Transform>();
    //变色木板对象池
    private List<GameObject> changeColorPool = new List<GameObject>();
    //HP木板对象池
    private List<GameObject> hardBoardPool = new List<GameObject>();
    //木板间距
    private readonly float boardDistance = 4.5f;
    //摄像机与玩家位置最大距离
    private readonly float cameraToPlayerMaxDistance = 3.5f;
    //玩家初始位置
    private readonly Vector3 playerInitPos = new Vector3(0, -3.8f, -2.75f);
    //摄像机初始位置
    private readonly Vector3 cameraInitPos = new Vector3(0, -0.3f, -11);
    //木板开始生成的位置
    private float boardStartPosY = -6.9f;
    //当前关卡
    private int currentStage = 1;

    //木板序号创建器
    private StageBoardListIndexCreator boardListIndexCreator = new StageBoardListIndexCreator();
    //简化摄像机调整的速度值
    private float dampSpeed;
    //生成变色木板所需的普通木板数，1~5之间的随机数
    private int changeColorRandom;
    //上一块变色木板之后已生成的普通木板数，达到随机数则生成变色木板
    private int boardCountForChangeColor;
    //本轮生成的木板总数
    private int totalBoardCount;
    //当前本轮生成的木板数，当小于totalBoardCount时重新生成木板
    private int currentBoardCount;
    //已踩掉的木板数
    private int crashedBoardCount;

    private void Start()
    {
        //初始化
        playerTransform = GameObject.FindWithTag("Player").GetComponent<Transform>();
        cameraTransform = GameObject.FindWithTag("MainCamera").GetComponent<Transform>();
        // Only y is changed later, so the camera keeps the x and z it has in the scene.
        cameraOffset = cameraTransform.position;
        currentStage = GamePlayerPrefs.GetInt("key_current_stage", 1);
        updateStageText();
        //为了提高关卡难度：第12关开始总板数开始一次增加1块
        if (currentStage < 12)
        {
            totalBoardCount = baseBoardCount;
        }
        else {
            // For example, with base 20: stage 11 has 20 boards, stage 12 has 21 and stage 15 has
            // 24.
            totalBoardCount = baseBoardCount + currentStage - 11;
        }
        currentBoardCount = 0;
        crashedBoardCount = 0;
        // This starts at 0; totalBoardCount must be above zero, since 0/0 gives NaN.
        progressBar.fillAmount = (crashedBoardCount * 1.0f) / (totalBoardCount * 1.0f);
        //设置终点
        endPointBoard.position = new Vector3(0, boardStartPosY - boardDistance * totalBoardCount, 0);
        boardListIndexCreator.initBoardsIndexList(currentStage);
        //从第1~5张板之后会生成透明板或白色板，它的数量为1，即1~5张木板生成一块
        changeColorRandom = Random.Range(1, 6);
        //每生成一张木板，该木板数加1
        boardCountForChangeColor = 0;
        //初始化木板
        initBoards();
    }

    //关卡进度提升
    public void promoteStage()
    {
        currentStage++;
        // The stage is only saved here; the texts, board total and type list pick up the new stage
        // on the next resetGame.
        GamePlayerPrefs.SetInt("key_current_stage", currentStage);
    }

    //进度提升
    public void riseProgress()
    {
        crashedBoardCount++;
        // For example, 5 of 20 broken gives 0.25.
        progressBar.fillAmount = (crashedBoardCount * 1.0f) / (totalBoardCount * 1.0f) ;
    }

    //更新关卡文本
    void updateStageText()
    {
        currentStageText.text = currentStage.ToString();
        targetStageText.text = (currentStage+1).ToString();
    }


    //初始化木板，用于初始化x块开始的木板
    void initBoards()
    {
        // Fills slots 0 to 3 at y −6.9, −11.4, −15.9 and −20.4. A change-colour board takes a slot
        // in place of a regular one, and both kinds count toward currentBoardCount.
        for (int i = 0; i < 4; i++)
        {
            //当前生成的木板数达到该随机数，则需要生成变色木板
            if (boardCountForChangeColor >= changeColorRandom)
            {
                boardCountForChangeColor = 0;
                //重新生成1~5之间的随机数
                changeColorRandom = Random.Range(1, 6);
                CreateChangeColorBoard(new Vector3(0, boardStartPosY - boardDistance * i, 0));
            }
            else
            { 
                //生成新木板
                createBoard(new Vector3(0, boardStartPosY - boardDistance * i, 0));
                boardCountForChangeColor++;
            }
            currentBoardCount++;
        }
    }

    //创建变色木板
    GameObject CreateChangeColorBoard(Vector3 pos)
    {
        GameObject newBoard = null;
        if (changeColorPool.Count > 0)
        {
            // Takes the first pooled object, reactivates and moves it, then removes it from the
            // pool by reference.
            newBoard = changeColorPool[0];
            newBoard.SetActive(true);
            newBoard.transform.position = pos;
            changeColorPool.Remove(newBoard);
        }
        else {
            newBoard = Instantiate(changeColorPrefab, pos, Quaternion.identity);
        }
        newBoard.transform.parent = boardContainer;
        // RecycleBoards uses this tag to send the object back to changeColorPool.
        newBoard.tag = "ChangeColor";
        // Gives 0 or 1 with equal chance, so half of these boards get init(false) and half get
        // init(true).
        int ranIndex = Random.Range(0, 2);
        //透明
        if (ranIndex == 0)
        {
            newBoard.SendMessage("init",false);
        }
        else {
            //白色
            newBoard.SendMessage("init", true);
        }
        //将木板添加到跟踪队列
        boardList.Add(newBoard.transform);
        return newBoard;
    }

    //创建新木板
    GameObject createBoard(Vector3 pos) {
        GameObject newBoard = null;
        //获取随机的木板序号
        int index = boardListIndexCreator.GetRandomBoardIndex();
        //序号大于4则生成HP木板
        if (index > 4 )
        {
            // Maps HP types 5 to 9 onto 0 to 4, so both kinds get the same setBlackCount range;
            // for example, 7 becomes 2. HP boards return to hardBoardPool only if they carry the
            // HardBoards tag, which this method does not set.
            index = index - 5;
            if (hardBoardPool.Count > 0)
            {
                newBoard = hardBoardPool[0];
                newBoard.SetActive(true);
                newBoard.transform.position = pos;
                hardBoardPool.Remove(newBoard);
            }
            else
            {
                newBoard = Instantiate(hardBoardPrefab, pos, Quaternion.identity);
            }
        }
        else if (boardPool.Count > 0)
        {
            //新木板
            newBoard = boardPool[0];
            newBoard.SetActive(true);
            newBoard.transform.position = pos;
            boardPool.Remove(newBoard);
        }
        else
        {
            newBoard = Instantiate(boardPrefab, pos, Quaternion.identity);
        }
        newBoard.transform.parent = boardContainer;
        //通过index指定黑色部分的个数
        newBoard.SendMessage("setBlackCount", index);
        newBoard.SendMessage("init",false);
        //将木板添加到跟踪队列
        boardList.Add(newBoard.transform);
        return newBoard;
    }

    private void Update()
    {
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            //更新摄像机的位置
            updateCameraPosition();
            //更新木板
            checkAndUpdateBoard();
        }
    }

    //检测和处理木板的创建和回收
    void checkAndUpdateBoard()
    {
        if (boardList.Count > 0)
        {
            Transform topBoard;
            // New boards stop once the stage total has been created, but recycling below still
            // runs.
            if (currentBoardCount < totalBoardCount)
            {
                //获取最新生成的木板
                topBoard = boardList[boardList.Count - 1];
                //摄像机位置高于板位置表示需要生成新木板
                if (cameraTransform.position.y > topBoard.position.y)
                {
                    // Keeps boards filled to 5 spacings, 22.5 units, below the camera, one board
                    // per frame. For example, camera at −10 and last board at −20.4 give 10.4, so
                    // a board is added at −24.9.
                    if (cameraTransform.position.y - topBoard.position.y < boardDistance*5)
                    {
                        //定义新木板的位置
                        Vector3 newPos = topBoard.position;
                        // Each position comes from the previous board, which keeps boards exactly
                        // 4.5 apart.
                        newPos.y -= boardDistance;
                        //当生成的木板数量达到随机数则生成变色木板，随机数为1~5
                        if (boardCountForChangeColor >= changeColorRandom)
                        {
                            boardCountForChangeColor = 0;
                            //重新生成1~5之间的随机数
                            changeColorRandom = Random.Range(1, 6);
                            CreateChangeColorBoard(newPos);
                        }
                        else {
                            //生成新木板
                            createBoard(newPos);
                            boardCountForChangeColor++;
                        }
                        currentBoardCount++;
                    }
                }
            }
            //获取最早生成的木板
            topBoard = boardList[0];
            //判断该木板到摄像机距离是否太远，太远就回收
            if (topBoard.position.y > cameraTransform.position.y)
            {
                // The oldest board is recycled once it is more than 4.5 units above the camera;
                // for example, camera at −20 and board at −11.4 give 8.6, so that board goes.
                if (topBoard.position.y - cameraTransform.position.y > boardDistance)
                {
                    RecycleBoards(topBoard);
                }
            }
        }
    }

    /*
     * 回收木板到对应的对象池
     */
    void RecycleBoards(Transform board)
    {
        //如果是变色木板
        if (board.gameObject.CompareTag("ChangeColor"))
        {
            changeColorPool.Add(board.gameObject);
        }
        else {
            if (board.gameObject.CompareTag("HardBoards"))
            {
                hardBoardPool.Add(board.gameObject);
            }
            else
            {
                //回收木板
                boardPool.Add(board.gameObject);
            }
        }
        //通知木板被回收了
        board.gameObject.SendMessage("RecycleBoards");
        // The board receives the RecycleBoards message before it leaves boardList; Unity's
        // SendMessage logs an error by default if nothing on the object handles it.
        boardList.Remove(board);
    }

    //更新摄像机位置
    private void updateCameraPosition()
    {
        //如果玩家位置与摄像机位置差值超出-3.5单元，则摄像机与玩家保持3.5单元
        //否则不变
        if (playerTransform.position.y - cameraTransform.position.y < -cameraToPlayerMaxDistance)
        {
            // The camera follows only downward. When the ball is more than 3.5 below it, the
            // target is ball y + 3.5, eased over 0.3 s; for example, camera at −0.3 and ball at
            // −4.5 give a target of −1.0.
            cameraOffset.y = playerTransform.position.y + cameraToPlayerMaxDistance;
            cameraOffset.y = Mathf.SmoothDamp(cameraTransform.position.y, cameraOffset.y, ref dampSpeed, 0.3f);
            //摄像机平滑移动
            cameraTransform.position = cameraOffset;
        }
        else {
            // Clearing the SmoothDamp velocity makes the next follow start from rest.
            dampSpeed = 0;
        }
    }

    //继续游戏
    public void continueGame() {
        //更新玩家位置
        playerTransform.position = playerTransform.position + new Vector3(0, 3.2f, 0);
        //继续游戏
        TheGame.Instance.CurrentState = GameState.WaitForStart;
    }

    //重置游戏
    public void resetGame() {
        //重置玩家位置
        playerTransform.position = playerInitPos;
        //摄像机位置
        cameraTransform.position = cameraInitPos;
        // Keeps the follow target's x and z in step with the reset camera.
        cameraOffset = cameraTransform.position;
        //回收所有木板
        // Runs backward because RecycleBoards removes each entry from boardList.
        for (int i = boardList.Count - 1; i >= 0 ; i--)
        {
            RecycleBoards(boardList[i]);
        }
        //更新关卡文本
        updateStageText();
        //重置总板数
        if (currentStage < 12)
        {
            totalBoardCount = baseBoardCount;
        }
        else
        {
            totalBoardCount = baseBoardCount + currentStage - 11;
        }
        currentBoardCount = 0;
        crashedBoardCount = 0;
        //更新进度条
        progressBar.fillAmount = (crashedBoardCount * 1.0f) / (totalBoardCount * 1.0f);
        //设置终点
        endPointBoard.position = new Vector3(0, boardStartPosY - boardDistance * totalBoardCount, 0);
        //通过序号生成木板列表
        boardListIndexCreator.initBoardsIndexList(currentStage);
        //设置变色木板数量
        changeColorRandom = Random.Range(1, 6);
        boardCountForChangeColor = 0;
        //生成获得初始木板
        initBoards();
        //游戏等待开始
        TheGame.Instance.CurrentState = GameState.WaitForStart;
    }

    
}
