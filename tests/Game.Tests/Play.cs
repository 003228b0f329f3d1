using UnityEngine;

/// <summary>Drives a stage through the player as a person would: finds a move on the board and swipes it.</summary>
static class Play
{
	static readonly string[] Directions = { "up", "down", "left", "right" };
	static readonly int[] DX = { 1, -1, 0, 0 }, DY = { 0, 0, -1, 1 };

	public static GameEngine Engine { get { return GameEngine.GetInstance(); } }

	/// <summary>The main menu's Play, on a fresh scene, with the stage's banners closed.</summary>
	public static void Start(int stage, int frames = 400)
	{
		UserManager.GetInstance().Stage = stage;
		Setup.Scene();
		Tap("UI Root/Views/MainMenu/PlayButton");
		Player.Step(frames);
	}

	public static void Tap(string path) { Player.Tap(Player.Find(path)); }

	public static int View { get { return UIManager.GetInstance().CurrentView(); } }

	/// <summary>The lowest row in view (the board shows 9 rows and scrolls).</summary>
	public static int FirstRow { get { return (int)(Mathf.Abs(Engine.GamePanel.transform.localPosition.y) / Engine.tileHeight + 0.5f); } }

	const int SUPER_BOMB = 50;

	/// <summary>The jewel's colour, SUPER_BOMB for a colour blast (swapped with anything), -1 where nothing can move.</summary>
	static int Type(int x, int y)
	{
		GameObject o = Engine.GetCubeByPos(x, y);
		GameCube cube = o == null ? null : o.GetComponent(typeof(GameCube)) as GameCube;
		if (cube == null || cube.Trapped || cube.Covered)
			return -1;
		return cube.IsPowerSuperBomb() ? SUPER_BOMB : Engine.GetCubeType(x, y);
	}

	static int Run(int[,] t, int x, int y, int dx, int dy)
	{
		int n = 0;
		for (int i = x + dx, j = y + dy; i >= 0 && j >= 0 && i < t.GetLength(0) && j < t.GetLength(1) && t[i, j] == t[x, y]; i += dx, j += dy)
			n++;
		return n;
	}

	static bool Lines(int[,] t, int x, int y)
	{
		return t[x, y] > 0 && t[x, y] < SUPER_BOMB && (Run(t, x, y, 1, 0) + Run(t, x, y, -1, 0) >= 2 || Run(t, x, y, 0, 1) + Run(t, x, y, 0, -1) >= 2);
	}

	/// <summary>A swipe in view that makes a line of three or more.</summary>
	public static bool FindMove(out int x, out int y, out string direction, bool makingLine = true)
	{
		int first = FirstRow, rows = System.Math.Min(Engine.row, first + 9);
		int[,] t = new int[Engine.row, Engine.colum];
		for (int i = first; i < rows; i++)
			for (int j = 0; j < Engine.colum; j++)
				t[i, j] = Type(i, j);
		x = y = 0;
		for (x = first; x < rows; x++)
			for (y = 0; y < Engine.colum; y++)
				for (int d = 0; d < 4; d++) {
					int x2 = x + DX[d], y2 = y + DY[d];
					if (x2 < first || x2 >= rows || y2 < 0 || y2 >= Engine.colum || t[x, y] <= 0 || t[x2, y2] <= 0)
						continue;
					int a = t[x, y];
					t[x, y] = t[x2, y2];
					t[x2, y2] = a;
					bool line = a == SUPER_BOMB || t[x, y] == SUPER_BOMB || Lines(t, x, y) || Lines(t, x2, y2);
					t[x2, y2] = t[x, y];
					t[x, y] = a;
					if (line == makingLine) {
						direction = Directions[d];
						return true;
					}
				}
		direction = null;
		return false;
	}

	/// <summary>Runs frames until the condition holds, at most max of them.</summary>
	public static bool StepUntil(System.Func<bool> condition, int max = 600)
	{
		for (int i = 0; i < max && !condition(); i++)
			Player.Step();
		return condition();
	}

	public static void Swipe(int x, int y, string direction, int frames = 120)
	{
		Player.Swipe(Engine.GetCubeByPos(x, y), direction);
		Player.Step(frames);
	}

	/// <summary>Plays found moves until the view changes from the game, at most that many moves.</summary>
	public static void UntilEnd(int moves)
	{
		int x, y;
		string d;
		for (int i = 0; i < moves && View == UIConstants.VIEW_TYPE_GAME; i++) {
			if (FindMove(out x, out y, out d))
				Swipe(x, y, d);
			else
				Player.Step(60);
		}
	}
}
