/*
 * Drives the game from text commands in world coordinates. Start sets the save folder and
 * platform, registers the scene builders and loads Menu. Command then splits each line into a verb
 * and numbers, and hands it to Tap, Drag, a Host key or time call, a message to a named object, or
 * Show. Tap and Drag map world points to the screen through Camera.main, so they need the
 * MainCamera-tagged camera that Scenes builds in every scene. Show picks GameMain's or HowTo's
 * static block arrays by scene name and prints them with the tray pieces, panels and buttons in
 * view.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the game as a person would, in world units (x right, y up; field cell (row r, column c)
/// is centred at (c, -r)), and prints what is on screen.
/// </summary>
public static class Player
{
	public static readonly string Commands = "tap X Y | drag X1 Y1 X2 Y2 | key escape|home|menu | wait SECONDS | send OBJECT MESSAGE | pause | show | quit";

	// The save folder and the platform: "ios", "osx", anything else Android.
	public static void Start(string saveFolder, string platform)
	{
		// Both are set before the first scene loads, since SaveLoad.InitPath builds its file path
		// from them: "osx" gives OSXPlayer, platform 3, so the save is save/save3.dat.
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;
		Application.platform = platform == "ios" ? RuntimePlatform.IPhonePlayer : platform == "osx" ? RuntimePlatform.OSXPlayer : RuntimePlatform.Android;
		Scenes.Register();
		Host.LoadScene("Menu");
		Host.Frame();
	}

	static Vector3 ScreenPoint(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

	public static void Tap(float x, float y)
	{
		Host.MouseDown(ScreenPoint(x, y));
		Host.MouseUp(ScreenPoint(x, y));
	}

	// Press, move, hold about 1.5 s, release.
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Host.MouseDown(ScreenPoint(x1, y1));
		Host.MouseMove(ScreenPoint(x2, y2));
		Host.Run(1.5f);
		Host.MouseUp(ScreenPoint(x2, y2));
	}

	// Runs one command line; false for quit.
	public static bool Command(string line)
	{
		// A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so "tap
		// 3   -4" gives three words.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// Words that are not numbers become NaN but still count, so "key escape" has one number
		// and "send Menu Foo" has two.
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		// The case is chosen by verb and argument count: "tap 3 -4" gives "tap/2", while "tap 3"
		// gives "tap/1" and falls through to the help text.
		switch (words[0] + "/" + numbers.Length)
		{
			case "tap/2": Tap(numbers[0], numbers[1]); break;
			case "drag/4": Drag(numbers[0], numbers[1], numbers[2], numbers[3]); break;
			case "key/1": Host.KeyDown(words[1] == "home" ? KeyCode.Home : words[1] == "menu" ? KeyCode.Menu : KeyCode.Escape); break;
			case "wait/1": Host.Run(numbers[0]); break;
			case "send/2": GameObject.Find(words[1])?.SendMessage(words[2]); break;
			case "pause/0": Host.SendToAll("OnApplicationPause"); break;
			case "show/0": Console.Write(Show()); break;
			// Returning false ends Program's read loop after the quit message is sent.
			case "quit/0": Host.SendToAll("OnApplicationQuit"); return false;
			default: Console.WriteLine("commands: " + Commands); break;
		}
		return true;
	}

	// Colour digit and arrow: direction 1 up, 2 down, 3 right, 4 left.
	static string Mark(int color, int direction) { return color + "?^v><".Substring(direction, 1); }

	static string Cell(BlockClass block)
	{
		if (block == null || block.BlockGetColor() == 0) return ". ";
		// Mark adds the character at the direction's index, so colour 3 with direction 4 prints
		// "3<", and an empty cell prints two characters of the same width.
		return Mark(block.BlockGetColor(), block.BlockGetDirection());
	}

	// A tray quarter as its sprite shows it: frame (colour - 1) * 4 + direction.
	static string Quarter(BlockClass block)
	{
		exSprite sprite = block == null ? null : block.GetExSpriteOnBlock();
		if (sprite == null || sprite.sprite == null) return ". ";
		// Sprite indices run one above the frame: index 7 gives frame 6, colour 6 / 4 + 1 = 2 and
		// direction 6 % 4 + 1 = 3, printed "2>".
		int frame = sprite.sprite.index - 1;
		return Mark(frame / 4 + 1, frame % 4 + 1);
	}

	/// <summary>
	/// Panels are built 20 units right of their place, so one meant for x 5.53 waits at 25.53 and
	/// counts only after it slides in.
	/// </summary>
	static bool OnScreen(Transform t) { return t.position.x > -1 && t.position.x < 12; }

	static string Place(Transform t) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", t.position.x, t.position.y); }

	// The scene, its labels, the field, the tray, the panels on screen and the buttons.
	public static string Show()
	{
		var text = new StringBuilder("scene " + Host.sceneName + string.Format(CultureInfo.InvariantCulture, ", time {0:0.00} s\n", Time.time));
		text.Append("labels:");
		foreach (exSpriteFont label in Host.All<exSpriteFont>()) text.Append(" " + label.name + "=" + label.text);
		foreach (TextMesh label in Host.All<TextMesh>()) text.Append(" " + label.name + "=" + label.text);
		text.Append("\n");
		BlockClass[,] field = Host.sceneName == "Game" ? GameMain.block : Host.sceneName == "HowTo" ? HowTo.block : null;
		BlockClass[,] tray = Host.sceneName == "Game" ? GameMain.newBlock : Host.sceneName == "HowTo" ? HowTo.newBlock : null;
		if (field != null)
		{
			text.Append("field (rows 0..11, columns 0..11):\n");
			for (int r = 0; r < field.GetLength(0); r++)
			{
				text.Append(string.Format("{0,2} ", r));
				for (int c = 0; c < field.GetLength(1); c++) text.Append(" " + Cell(field[r, c]));
				text.Append("\n");
			}
		}
		if (tray != null)
		{
			text.Append("tray:");
			for (int j = 0; j < tray.GetLength(1); j++)
			{
				// Tray pieces are found by their slot name, "0" to "5" in Game; the position is
				// printed only when one is found.
				GameObject piece = GameObject.Find(string.Empty + j);
				text.Append(" " + j + (piece == null ? "" : Place(piece.transform)) + " " + Quarter(tray[0, j]) + Quarter(tray[2, j]) + "/" + Quarter(tray[1, j]) + Quarter(tray[3, j]));
			}
			text.Append("\n");
		}
		text.Append("panels on screen:");
		foreach (ExTweenPosition panel in Host.All<ExTweenPosition>())
			if (OnScreen(panel.transform)) text.Append(" " + panel.name);
		text.Append("\nbuttons:");
		foreach (Button button in Host.All<Button>())
			if (OnScreen(button.transform))
				text.Append(" " + (button.number > 0 ? "" + button.number : button.name) + Place(button.transform) + (button.enabled ? "" : "off"));
		return text.Append("\n").ToString();
	}
}
