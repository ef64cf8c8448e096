public enum GameState
{
    WaitForStart, //等待开始 

    Playing, //游戏中

    Pause, //暂停界面

    WaitForContinue, //等待继续（再来一次界面）

    GameOver, //GameOver

    StageFinished, //过关
}
