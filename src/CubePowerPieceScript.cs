using UnityEngine;

/// <summary>
/// A piece thrown by a row or column power jewel: it moves one tile a frame in its direction over
/// the game panel and destroys itself once past the board.
/// </summary>
public class CubePowerPieceScript : MonoBehaviour
{
	public const int DIRECTION_LEFT = 1;
	public const int DIRECTION_RIGHT = 2;
	public const int DIRECTION_UP = 3;
	public const int DIRECTION_DOWN = 4;
	
	int _direction;
	
	void Update()
	{
		GameEngine engine = GameEngine.GetInstance();
		// One tile a frame, whatever the frame time.
		float stepX = engine.tileWidth * 60.0f * Time.deltaTime;
		float stepY = engine.tileHeight * 60.0f * Time.deltaTime;
		
		Vector3 pos = transform.localPosition;
		switch (_direction)
		{
		case DIRECTION_LEFT:
			pos.x -= stepX;
			break;
		case DIRECTION_RIGHT:
			pos.x += stepX;
			break;
		case DIRECTION_UP:
			pos.y += stepY;
			break;
		case DIRECTION_DOWN:
			pos.y -= stepY;
			break;
		}
		transform.localPosition = pos;
		
		// The board spans x 0 to colum * tileWidth and y 0 to row * tileHeight on the panel.
		if (pos.x < 0 || pos.x > engine.colum * engine.tileWidth ||
			pos.y < 0 || pos.y > engine.row * engine.tileHeight)
		{
			Destroy(gameObject);
		}
	}
	
	public void SetDirection(int direction)
	{
		_direction = direction;
	}
}
