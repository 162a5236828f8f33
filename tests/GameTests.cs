using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void NewGameBuildsFortyBlocksAndUnlocksDraggingOnceBuilt()
	{
		Play.NewGame(1.2f);
		Assert.Equal(40, Play.Filled());
		// A group the layout made is cleared by the first scan, without points.
		Play.SetCell(0, 0, 1);
		Play.SetCell(0, 1, 1);
		Play.SetCell(0, 2, 1);
		Assert.All(GameMain.block.Cast<BlockClass>().Where(b => b.BlockGetColor() != 0), b => Assert.InRange(b.BlockGetDirection(), 1, 4));
		Assert.All(GameMain.newBlock.Cast<BlockClass>(), b => Assert.InRange(b.BlockGetColor(), 1, 6));
		// While the field is built a press on a piece is refused, once built it picks the piece up.
		Host.MouseDown(Camera.main.WorldToScreenPoint(Play.Slot(0)));
		Host.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(5.5f, -20)));
		Host.Run(0.5f);
		Host.MouseUp(Camera.main.WorldToScreenPoint(new Vector3(5.5f, -20)));
		// Released before the build has finished, piece 0 is expected back on its slot; two more
		// seconds let the build end, and the same drag then moves the piece.
		Assert.Equal(Play.Slot(0), GameObject.Find("0").transform.position);
		Host.Run(2);
		Host.MouseDown(Camera.main.WorldToScreenPoint(Play.Slot(0)));
		Host.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(5.5f, -20)));
		Host.Run(0.5f);
		Assert.NotEqual(Play.Slot(0), GameObject.Find("0").transform.position);
		// Cell (0, 1) was one of the three colour-1 cells set in column 0; it is expected empty
		// while the score and the Game Center total both stay 0.
		Assert.Equal(0, GameMain.block[0, 1].BlockGetColor());
		Assert.Equal(0, GameMain.mainScore);
		Assert.Equal(0, Menu.allScoreGameCenter);
		Play.NoErrors();
	}

	[Fact]
	public void ADroppedPieceFillsFourFreeCellsAndTheTrayMovesOn()
	{
		Play.NewGame();
		Play.Clear(0, 3, 0, 5);
		Setup.Piece(1, 1, 2, 3, 4);
		int[] slot0 = Enumerable.Range(0, 4).Select(i => GameMain.newBlock[i, 0].BlockGetColor()).ToArray();
		int[] slot5 = Enumerable.Range(0, 4).Select(i => GameMain.newBlock[i, 5].BlockGetColor()).ToArray();
		// The piece's colours 1, 2, 3 and 4 are expected at (1,1), (2,1), (1,2) and (2,2), a 2x2
		// square from the drop cell, whose block sits at world (1, -1).
		Play.Drop(1, 1, 1);
		Assert.Equal(new[] { 1, 3, 2, 4 }, new[] { GameMain.block[1, 1], GameMain.block[1, 2], GameMain.block[2, 1], GameMain.block[2, 2] }.Select(b => b.BlockGetColor()));
		Assert.Equal(new Vector3(1, -1, 0), GameMain.block[1, 1].BlockGetObject().transform.position);
		// The tray moves on: slot 1 gets the old piece from slot 0, and slot 0 gets the piece from
		// slot 5.
		Assert.Equal(slot0, Enumerable.Range(0, 4).Select(i => GameMain.newBlock[i, 1].BlockGetColor()));
		Assert.Equal(slot5, Enumerable.Range(0, 4).Select(i => GameMain.newBlock[i, 0].BlockGetColor()));
		Assert.Equal(Play.Slot(1), GameObject.Find("1").transform.position);

		// Over a filled spot the piece slides back and the field stays.
		Play.Drop(2, 0, 0);
		Assert.Equal(0, GameMain.block[0, 0].BlockGetColor());
		Assert.Equal(Play.Slot(2), GameObject.Find("2").transform.position);

		// The waiting piece can't be picked up.
		Play.Drop(5, 0, 4);
		Assert.Equal(0, GameMain.block[0, 4].BlockGetColor());
		Assert.Equal(Play.Slot(5), GameObject.Find("5").transform.position);
		Play.NoErrors();
	}

	[Fact]
	public void AGroupOfThreeClearsAndScores()
	{
		GameMain game = Play.NewGame();
		Play.Clear(4, 7, 2, 7);
		Play.SetCell(5, 3, 1);
		Play.SetCell(5, 4, 1);
		Setup.Piece(0, 1, 2, 3, 4);
		int score = GameMain.mainScore, total = Menu.allScoreGameCenter;
		// With colour 1 already at (5,3) and (5,4), the piece's first block at (5,5) completes a
		// column of three; its third colour, 3, lands at (5,6) and stays.
		Play.Drop(0, 5, 5);
		Assert.Equal(score + game.CalculateScore(3, 1), GameMain.mainScore);
		Assert.Equal(total + 5, Menu.allScoreGameCenter);
		Assert.Equal(0, GameMain.block[5, 4].BlockGetColor());
		Assert.Equal(3, GameMain.block[5, 6].BlockGetColor());
		Assert.Equal(string.Empty + GameMain.mainScore, game.scoreText.text);
		// The cleared block's object is destroyed, so the stub's bool conversion of it gives
		// false.
		Assert.False(GameMain.block[5, 4].BlockGetObject());
		Play.NoErrors();
	}

	[Fact]
	public void TheTrashReplacesAPieceThreeTimesAGame()
	{
		Play.NewGame();
		for (int n = 1; n <= 4; n++)
		{
			int[] slot5 = Enumerable.Range(0, 4).Select(i => GameMain.newBlock[i, 5].BlockGetColor()).ToArray();
			// Dragging slot 0 to (10.2, -16) uses the trash. Each of the first three uses replaces
			// slot 0's piece with the one from slot 5; the fourth is refused, the counter stays at
			// 3 and the piece returns to its slot.
			Player.Drag(Play.Slot(0).x, Play.Slot(0).y, 10.2f, -16);
			Host.Run(2);
			Assert.Equal(System.Math.Min(n, 3), GameMain.trashCounter);
			if (n <= 3) Assert.Equal(slot5, Enumerable.Range(0, 4).Select(i => GameMain.newBlock[i, 0].BlockGetColor()));
		}
		Assert.Equal(3, GameObject.Find("Trash").GetComponent<exSpriteAnimation>().frame);
		Assert.Equal(Play.Slot(0), GameObject.Find("0").transform.position);
		Assert.Equal(3, Host.log.Count(l => l.StartsWith("GA event") && l.Contains("use_basket")));
		Play.NoErrors();
	}

	[Fact]
	public void TheAxeClearsCellsWhenBoughtAndOpensTheShopWhenNot()
	{
		Play.NewGame();
		// With no axes bought, a tap on the axe at (4.6, -16) is expected to open the shop, and a
		// tap at (5.53, -8) closes it.
		Setup.Tap(4.6f, -16);
		Assert.True(Play.OnScreen("ShopPanel"));
		Assert.True(Play.Logged("GA view store_page"));
		Setup.Tap(5.53f, -8);
		Assert.False(Play.OnScreen("ShopPanel"));

		Menu.axeCounter = 1;
		Play.Clear(2, 5, 2, 5);
		Play.SetCell(3, 3, 1);
		Play.SetCell(4, 4, 2);
		// With one axe, dragging it to (3.5, -4.8) is expected to empty both (3, 3) and (4, 4) and
		// to use the axe up.
		Player.Drag(4.6f, -16, 3.5f, -4.8f);
		Host.Run(2);
		Assert.Equal(0, GameMain.block[3, 3].BlockGetColor());
		Assert.Equal(0, GameMain.block[4, 4].BlockGetColor());
		Assert.Equal(0, Menu.axeCounter);
		Assert.Equal("0", Play.Game.axeCounterGame.text);
		Assert.Equal(Play.Slot(6), GameObject.Find("6").transform.position);
		Assert.True(Play.Logged("use_axes"));
		Play.NoErrors();
	}

	[Fact]
	public void UndoTakesBackTheLastDropOnce()
	{
		Play.NewGame();
		Play.Clear(4, 7, 2, 7);
		Play.SetCell(5, 3, 1);
		Play.SetCell(5, 4, 1);
		Setup.Piece(0, 1, 2, 3, 4);
		int[] tray = GameMain.newBlock.Cast<BlockClass>().Select(b => b.BlockGetColor()).ToArray();
		int score = GameMain.mainScore;
		// This uses the same setup as the scoring test, so the drop clears a column of three
		// before the undo.
		Play.Drop(0, 5, 5);
		Assert.True(GameObject.Find("UndoButton").GetComponent<Button>().enabled);
		// The undo is expected to restore the score, the tray and the cells, rebuild the cleared
		// blocks' objects and leave the button disabled.
		Setup.Tap(10.5f, 1.8f, 2);
		Assert.Equal(score, GameMain.mainScore);
		Assert.Equal(tray, GameMain.newBlock.Cast<BlockClass>().Select(b => b.BlockGetColor()));
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { GameMain.block[5, 3], GameMain.block[5, 4], GameMain.block[5, 5], GameMain.block[6, 6] }.Select(b => b.BlockGetColor()));
		Assert.True(GameMain.block[5, 3].BlockGetObject());
		Assert.False(GameObject.Find("UndoButton").GetComponent<Button>().enabled);
		Assert.Equal(20, GameObject.Find("UndoButton").GetComponent<exSpriteAnimation>().frame);
		Play.NoErrors();
	}
}

public class GamePanelTests
{
	[Fact]
	public void PauseShowsTheBestScoreResumesTogglesSoundAndVisitsTheTutorial()
	{
		Play.NewGame();
		// The best score of 77 shows on the pause panel; later, with the score at 90 and above it,
		// the panel is expected to show 90.
		Menu.bestScore = 77;
		Setup.Tap(0.5f, 1.8f);
		Assert.True(Play.OnScreen("PausePanel"));
		Assert.Equal("77", Play.Game.bestScore.text);
		// A tap at (5.53, -11) toggles the sound. Turning it off mutes the sound manager's
		// AudioSource, and the second saved line then reads False.
		Setup.Tap(5.53f, -11);
		Assert.False(Menu.soundGame);
		Assert.True(GameObject.Find("SoundManager").GetComponent<AudioSource>().mute);
		Assert.Equal("False", Setup.SavedLines()[1]);
		Setup.Tap(5.53f, -11);
		Assert.True(Menu.soundGame);
		Setup.Tap(5.53f, -4.5f);
		Assert.False(Play.OnScreen("PausePanel"));
		GameMain.mainScore = 90;
		Host.KeyDown(KeyCode.Escape);
		Host.Run(1);
		Assert.True(Play.OnScreen("PausePanel"));
		Assert.Equal("90", Play.Game.bestScore.text);
		Host.KeyDown(KeyCode.Escape);
		Host.Run(1);
		Assert.False(Play.OnScreen("PausePanel"));

		// How to play, and back into the same game.
		string[] board = GameMain.block.Cast<BlockClass>().Select(b => b.BlockGetColor() + "/" + b.BlockGetDirection()).ToArray();
		Setup.Tap(0.5f, 1.8f);
		Setup.Tap(5.53f, -9, 1.1f);
		Assert.Equal("HowTo", Host.sceneName);
		Host.KeyDown(KeyCode.Escape);
		Host.Run(3.5f);
		Assert.Equal("Game", Host.sceneName);
		// Colour and direction of every cell are compared with the snapshot taken before the visit
		// to HowTo.
		Assert.Equal(board, GameMain.block.Cast<BlockClass>().Select(b => b.BlockGetColor() + "/" + b.BlockGetDirection()));

		// New game: another field.
		Setup.Tap(0.5f, 1.8f);
		Setup.Tap(5.53f, -7.5f, 1.2f);
		Assert.Equal("Game", Host.sceneName);
		Assert.Equal(40, Play.Filled());
		Play.NoErrors();
	}

	// Leaves one free spot, drops a piece on it that makes no group: the field is full.
	static void EndGame()
	{
		Play.NewGame();
		Setup.FullField(0, 0);
		Setup.Piece(0, 1, 4, 2, 1);
		GameMain.mainScore = 40;
		Play.Drop(0, 0, 0);
		Host.Run(5);
	}

	[Fact]
	public void AFullFieldEndsTheGameWithTheResultPanel()
	{
		EndGame();
		Assert.True(Play.OnScreen("ResultPanel"));
		Assert.Equal("40", Play.Game.resultScore.text);
		Assert.Equal(1, Play.Game.resultScore.topColor.r);
		Assert.Equal(0, Play.Game.resultScore.topColor.g);
		Assert.True(Play.Logged("Screenshot iArrowsSocial.png"));
		Assert.Equal("False", Setup.SavedLines()[1]);
		Assert.Equal(40, Menu.bestScore);
		// Behind the result panel Undo and the tray get nothing.
		Setup.Tap(10.5f, 1.8f, 2);
		Player.Drag(Play.Slot(1).x, Play.Slot(1).y, 10.2f, -16);
		Host.Run(2);
		// Cell (0,0), filled with colour 1 by the last drop, is expected to stay filled, and the
		// trash count to stay at 0.
		Assert.Equal(1, GameMain.block[0, 0].BlockGetColor());
		Assert.Equal(0, GameMain.trashCounter);
		Setup.Tap(5.53f, -6, 1.2f);
		Assert.Equal("Game", Host.sceneName);
		Assert.Equal(40, Play.Filled());
		Play.NoErrors();
	}

	[Fact]
	public void HardwareKeysShopAndGameOverAreLogged()
	{
		EndGame();
		Host.KeyDown(KeyCode.Home);
		Host.KeyDown(KeyCode.Menu);
		Host.KeyDown(KeyCode.Escape);
		// Escape after Home and Menu is expected to end in the Menu scene, and each key is logged
		// to both analytics logs under its own name.
		Host.Run(1.1f);
		Assert.Equal("Menu", Host.sceneName);
		Assert.True(Play.Logged("GA view game_over"));
		foreach (string key in new[] { "home", "menu", "back" })
		{
			Assert.True(Play.Logged("GA event hardware / press_button / " + key));
			Assert.True(Play.Logged("Flurry event hardware press_button=" + key));
		}
		Play.NoErrors();
	}

	[Fact]
	public void LeavingOrQuittingSavesTheGameAndContinueRebuildsIt()
	{
		Play.NewGame();
		Play.Clear(0, 3, 0, 3);
		Play.Drop(1, 1, 1);
		Player.Drag(Play.Slot(0).x, Play.Slot(0).y, 10.2f, -16);
		Host.Run(2);
		// The score is set after one drop and one use of the trash, so the save must hold both the
		// trash count of 1 and the score of 25.
		GameMain.mainScore = 25;
		string[] board = GameMain.block.Cast<BlockClass>().Select(b => b.BlockGetColor() + "/" + b.BlockGetDirection()).ToArray();
		int[] tray = GameMain.newBlock.Cast<BlockClass>().Select(b => b.BlockGetColor() * 10 + b.BlockGetDirection()).ToArray();

		// To the Menu from the pause panel, then Continue.
		Setup.Tap(0.5f, 1.8f);
		Setup.Tap(5.53f, -6, 1.1f);
		Assert.Equal("Menu", Host.sceneName);
		Setup.Tap(5.53f, -3);
		Setup.Tap(5.53f, -4, 1.2f);
		Assert.Equal("Game", Host.sceneName);
		Assert.Equal(board, GameMain.block.Cast<BlockClass>().Select(b => b.BlockGetColor() + "/" + b.BlockGetDirection()));
		Assert.Equal(tray, GameMain.newBlock.Cast<BlockClass>().Select(b => b.BlockGetColor() * 10 + b.BlockGetDirection()));
		Assert.Equal("25", Play.Game.scoreText.text);

		// Quitting, then a new start of the program.
		Host.SendToAll("OnApplicationQuit");
		// Zeroing the statics makes sure that the 25 and the trash count of 1 come back from the
		// save, not from values left over in memory.
		GameMain.mainScore = GameMain.trashCounter = 0;
		Play.Menu(keepSave: true);
		Setup.Tap(5.53f, -3);
		Setup.Tap(5.53f, -4, 1.2f);
		Assert.Equal(board, GameMain.block.Cast<BlockClass>().Select(b => b.BlockGetColor() + "/" + b.BlockGetDirection()));
		Assert.Equal(tray, GameMain.newBlock.Cast<BlockClass>().Select(b => b.BlockGetColor() * 10 + b.BlockGetDirection()));
		Assert.Equal(25, GameMain.mainScore);
		Assert.Equal(1, GameMain.trashCounter);
		Assert.Equal(1, GameObject.Find("Trash").GetComponent<exSpriteAnimation>().frame);
		Play.NoErrors();
	}

	[Fact]
	public void BestScoreAndSoundAreKeptAndScoresReportedToGameCenterOnOSX()
	{
		Play.NewGame(2, "osx");
		Menu.bestScore = 10;
		// A score of 120 beats the best of 10, so quitting is expected to raise the best to 120
		// and to report both the 300 total and the 120 score.
		GameMain.mainScore = 120;
		Menu.allScoreGameCenter = 300;
		Menu.soundGame = false;
		Host.SendToAll("OnApplicationQuit");
		Assert.Equal(120, Menu.bestScore);
		Assert.True(Play.Logged("Game Center score 300 to allScore"));
		Assert.True(Play.Logged("Game Center score 120 to topScore"));

		// These are reset before the restart, so 120 and sound off must come back from the save.
		Menu.bestScore = 0;
		Menu.soundGame = true;
		Play.Menu("osx", keepSave: true);
		Assert.Equal(120, Menu.bestScore);
		Assert.False(Menu.soundGame);
		Play.NoErrors();
	}
}
