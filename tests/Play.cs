using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example program does and plays it through the engine stand-in.
static class Play
{
	public static readonly string Folder = Path.Combine(Path.GetTempPath(), "arrow-blocks-tests");
	static int errors;

	// The Menu, with a new save folder unless the old one is kept.
	public static void Menu(string platform = "android", bool keepSave = false)
	{
		if (!keepSave && Directory.Exists(Folder)) Directory.Delete(Folder, true);
		Host.log.Clear();
		errors = Host.errors;
		Player.Start(Folder, platform);
	}

	// A new game on a seeded field, by default past its first scan: dragging is unlocked.
	public static GameMain NewGame(float wait = 4, string platform = "android")
	{
		Menu(platform);
		global::Menu.thisFistGame = true;
		Random.InitState(1);
		Setup.Tap(5.53f, -3, wait);
		Assert.Equal("Game", Host.sceneName);
		return Game;
	}

	public static GameMain Game { get { return GameObject.Find("GameMain").GetComponent<GameMain>(); } }

	public static void NoErrors() { Assert.Equal(errors, Host.errors); }

	public static int Filled() { return GameMain.block.Cast<BlockClass>().Count(b => b.BlockGetColor() != 0); }

	public static bool OnScreen(string panel) { return GameObject.Find(panel).transform.position.x < 12; }

	public static bool Logged(string text) { return Host.log.Any(l => l.Contains(text)); }

	// Tray slot places, as GameMain lays them out.
	public static Vector3 Slot(int slot) { return Game.GetVectorPosition(slot); }

	// Drops a tray piece so that its top-left quarter lands on cell (r, c), and lets the tray settle.
	public static void Drop(int slot, int r, int c)
	{
		Player.Drag(Slot(slot).x, Slot(slot).y, c + 0.5f, -r - 1.8f);
		Host.Run(2);
	}

	// Sets a field cell to a block of the colour, or empties it with colour 0.
	public static void SetCell(int r, int c, int color, int direction = 1)
	{
		BlockClass cell = GameMain.block[r, c];
		if (color != 0) cell.BlockCreateObject(r * 12 + c, Game.cloneBlock, new Vector3(c, -r, 0));
		cell.BlockSetColor(color);
		cell.BlockSetDirection(color == 0 ? 0 : direction);
	}

	// Empties rows r0..r1, columns c0..c1.
	public static void Clear(int r0, int r1, int c0, int c1)
	{
		for (int r = r0; r <= r1; r++)
			for (int c = c0; c <= c1; c++) SetCell(r, c, 0);
	}
}

static class Setup
{
	// Gives a tray piece the colours of its quarters: top-left, bottom-left, top-right, bottom-right.
	public static void Piece(int slot, params int[] colors)
	{
		for (int i = 0; i < 4; i++) GameMain.newBlock[i, slot].BlockSetColor(colors[i]);
	}

	// Fills the field with colours that no neighbours share, but for rows r..r+1, columns c..c+1.
	public static void FullField(int r, int c)
	{
		for (int i = 0; i < 12; i++)
			for (int j = 0; j < 12; j++)
				Play.SetCell(i, j, i >= r && i <= r + 1 && j >= c && j <= c + 1 ? 0 : (i + 2 * j) % 6 + 1);
	}

	public static void Tap(float x, float y, float wait = 1)
	{
		Player.Tap(x, y);
		Host.Run(wait);
	}

	public static string[] SavedLines(string platform = "2")
	{
		return (string[])BinarySaver.Load(Path.Combine(Play.Folder, "save" + platform + ".dat"));
	}
}
