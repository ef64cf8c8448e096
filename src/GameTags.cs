/// <summary>
/// Gathers the string names used for tags and messages as compile-time constants, so every use
/// shares one spelling; a misspelled copy elsewhere would not match these values.
/// </summary>
public static class GameTags
{
    public const string Player = "Player";//玩家   
    public const string MainCamera = "MainCamera";

    public const string ColorChanged = "ColorChanged";

    public const string ChangeColor = "ChangeColor";
    public const string AddScore = "AddScore";

    public const string ScoreAdded = "ScoreAdded";
    public const string EmptyBoardAddedScore = "EmptyBoardAddedScore";

    public const string EmptyBoard = "EmptyBoard"; //可以经过但是不加分的盘子. 比如一个位置所有的盘子都是这种类型，
                                                   //玩家经过这个位置后将没有分可以得。

    public const string BlackBoard = "BlackBoard";//通过后将下滑到地下的盘子

    public const string EndPointBoard = "EndPointBoard"; //终点的盘子

    /// <summary>
    /// The value is plural, unlike the other board tags, so any string compared with it must keep
    /// the final s.
    /// </summary>
    public const string HardBoards = "HardBoards";//难得得盘子, 就是没法一次通过的盘子.
}
