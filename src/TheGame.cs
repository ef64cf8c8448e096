/// <summary>
/// Holds one shared, eagerly created instance whose CurrentState Show prints.
/// </summary>
public class TheGame
{
    private static TheGame sInstance = new TheGame();

    public static TheGame Instance
    {
        get
        {
            return sInstance;
        }
    }

    //当前游戏状态
    public GameState CurrentState { get; set; }
}
