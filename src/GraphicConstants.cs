/// <summary>
/// Button ids for GameEngine.EnableButton.
/// </summary>
public class GraphicConstants
{
	public const int BUTTON_BOMB = 1;
}
