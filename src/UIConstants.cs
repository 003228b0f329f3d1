/// <summary>
/// View ids shown through UIManager.ShowView. The other views are opened by their buttons' own
/// numbers: 4 about, 6 boost, 9 leaderboard (7 shop and 8 help are UIManager.VIEW_ID).
/// </summary>
public class UIConstants
{
	public const int VIEW_TYPE_MAIN_MENU = 1;
	public const int VIEW_TYPE_GAME = 2;
	public const int VIEW_TYPE_LEVEL_FAILED = 3;
	public const int VIEW_TYPE_LEVEL_VICTORY = 5;
}
