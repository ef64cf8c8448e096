/// <summary>
/// String keys for the stored best scores, best stage and current stage.
/// </summary>
public static class GameConstants {
	public const string best_score_dashmode = "best_score_dashmode";
	public const string best_stage = "best_stage";
	public const string best_count_dashmode = "best_count_dashmode";
	public const string key_current_stage = "key_current_stage";

}
