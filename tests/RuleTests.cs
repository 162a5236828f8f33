/*
 * Tests the game rules on the seeded field that Play.NewGame sets up. The rules covered are
 * neighbour matching, scoring, where a piece may be placed, the end-of-game scan and the save
 * layout. Play.SetCell, Play.Clear and Setup.Piece write straight into the static GameMain.block
 * and newBlock arrays. The test then calls the method under test or plays a drop, so what is
 * asserted depends only on the cells set just before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void FindDirectMatchesEachPairOfNeighboursAndStopsAtTheEdges()
	{
		GameMain game = Play.NewGame();
		// Row and column offsets for the cells above, right, below and left, with rows growing
		// downward.
		var sides = new[] { (-1, 0), (0, 1), (1, 0), (0, -1) };
		// Covers all six pairs of sides. One matching neighbour gives -1, and a second one gives
		// 1.
		for (int a = 0; a < 4; a++)
			for (int b = a + 1; b < 4; b++)
			{
				Play.Clear(0, 11, 0, 11);
				Play.SetCell(5, 5, 2);
				Play.SetCell(5 + sides[a].Item1, 5 + sides[a].Item2, 2);
				Assert.Equal(-1, game.FindDirect(5, 5));
				Play.SetCell(5 + sides[b].Item1, 5 + sides[b].Item2, 2);
				Assert.Equal(1, game.FindDirect(5, 5));
			}
		Play.Clear(0, 11, 0, 11);
		Assert.Equal(-1, game.FindDirect(5, 5));
		// Corners see only their two neighbours; a row does not run on into the next one.
		Play.SetCell(0, 0, 3);
		Play.SetCell(0, 1, 3);
		Play.SetCell(1, 0, 3);
		Play.SetCell(11, 11, 4);
		Play.SetCell(11, 10, 4);
		Play.SetCell(10, 11, 4);
		Play.SetCell(5, 11, 5);
		Play.SetCell(5, 10, 5);
		Play.SetCell(6, 0, 5);
		Assert.Equal(1, game.FindDirect(0, 0));
		Assert.Equal(1, game.FindDirect(11, 11));
		// Cell (6,0) follows (5,11) in the r*12+c numbering (71, then 72), yet it is not counted
		// as a neighbour.
		Assert.Equal(-1, game.FindDirect(5, 11));
		Assert.Equal(-1, game.FindDirect(6, 0));
	}

	[Fact]
	public void ScoresGrowWithGroupSizeAndTheComboMultiplier()
	{
		GameMain game = Play.NewGame();
		// For n = 2 to 11 at combo 1: 2 gives 0, 3 to 8 rise by 5 each, 9 gives 40, 10 gives 50,
		// and 11 gives 0.
		Assert.Equal(new[] { 0, 5, 10, 15, 20, 25, 30, 40, 50, 0 }, Enumerable.Range(2, 10).Select(n => game.CalculateScore(n, 1)));
		// The value is twice CalculateScore(5, 1) = 15.
		Assert.Equal(30, game.CalculateScore(5, 2));
		// Two groups in one drop: the second scores double.
		Play.Clear(3, 9, 1, 8);
		Play.SetCell(5, 3, 1);
		Play.SetCell(5, 4, 1);
		Play.SetCell(7, 6, 4);
		Play.SetCell(8, 6, 4);
		Play.SetCell(8, 7, 4);
		Setup.Piece(0, 1, 2, 3, 4);
		int score = GameMain.mainScore;
		// The top-left quarter (colour 1) lands on (5,5) and joins (5,3) and (5,4), making three
		// cells. The bottom-right quarter (colour 4) lands on (6,6) and joins (7,6), (8,6) and
		// (8,7), making four. Colours 2 and 3 stay at (6,5) and (5,6).
		Play.Drop(0, 5, 5);
		// Three cells at x1, then four at x2.
		Assert.Equal(score + 5 + 10 * 2, GameMain.mainScore);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 2, 3 }, new[] { GameMain.block[5, 3], GameMain.block[5, 5], GameMain.block[6, 6], GameMain.block[7, 6], GameMain.block[8, 7], GameMain.block[6, 5], GameMain.block[5, 6] }.Select(b => b.BlockGetColor()));
	}

	[Fact]
	public void DropsFitColumnAndRowTenTheTrashSpotAndOnlyFreeCells()
	{
		GameMain game = Play.NewGame();
		Play.Clear(0, 11, 0, 11);
		Setup.Piece(1, 1, 2, 3, 4);
		Transform piece = GameObject.Find("1").transform;
		piece.position = new Vector3(10.5f, -10.5f, 0);
		// Placing here fills the bottom-right cell (11,11).
		Assert.True(game.AddInstantBlockToArray(piece, 1));
		Assert.NotEqual(0, GameMain.block[11, 11].BlockGetColor());
		Host.Run(2);
		// All four spots are refused, and the third overlaps the cells taken by the first
		// placement.
		foreach (var spot in new[] { new Vector3(11.5f, -2.5f), new Vector3(2.5f, -11.5f), new Vector3(9.5f, -10.5f), new Vector3(-2.5f, -2.5f) })
		{
			piece.position = spot;
			Assert.False(game.AddInstantBlockToArray(piece, 1));
		}
		piece.position = new Vector3(10.23f, -15.69f, 0);
		// This spot counts as the trash, so the piece is accepted without touching the field and
		// trashCounter goes to 1.
		Assert.True(game.AddInstantBlockToArray(piece, 1));
		Assert.Equal(1, GameMain.trashCounter);
		Play.NoErrors();
	}

	[Fact]
	public void TheGameEndsOnlyWhenNoFree2x2SpotIsLeft()
	{
		GameMain game = Play.NewGame();
		// Each cell gets (i + 2j) % 6 + 1, so side-by-side cells differ by 2 and stacked cells by
		// 1, modulo 6, and nothing matches. Only the square at rows 10–11, columns 10–11 stays
		// free.
		Setup.FullField(10, 10);
		game.StartCoroutine(game.TurnBlocks(0));
		Host.Run(6);
		Assert.False(Play.OnScreen("ResultPanel"));
		// Free cells in a line, no square of four.
		Play.Clear(0, 0, 0, 11);
		// Filling (10,10) and (11,11) leaves only the diagonal (10,11) and (11,10) free there.
		// Together with the free top row, that leaves no free square of four.
		Play.SetCell(10, 10, 1);
		Play.SetCell(11, 11, 3);
		game.StartCoroutine(game.TurnBlocks(0));
		Host.Run(6);
		Assert.True(Play.OnScreen("ResultPanel"));
	}

	[Fact]
	public void TheSaveKeepsItsValuesTrayAndFieldInTheirLines()
	{
		Play.NewGame();
		Menu.axeCounter = 2;
		GameMain.mainScore = 35;
		Play.Clear(0, 0, 0, 11);
		Play.SetCell(0, 1, 4, 3);
		Play.SetCell(11, 11, 6, 2);
		// After these taps the save file is written, and SavedLines reads it back.
		Setup.Tap(0.5f, 1.8f);
		Setup.Tap(5.53f, -6, 1.1f);
		string[] lines = Setup.SavedLines();
		Assert.Equal(199, lines.Length);
		// First game played, a game to continue, sound, best score, total, axes, trash, score.
		Assert.Equal(new[] { "True", "True", "True", "35", "2", "0", "35" }, new[] { 0, 1, 2, 3, 5, 6, 7 }.Select(i => lines[i]));
		Assert.Equal(GameMain.newBlock[0, 0].BlockGetDirection() + ";" + GameMain.newBlock[0, 0].BlockGetColor(), lines[31]);
		Assert.Equal(GameMain.newBlock[3, 5].BlockGetDirection() + ";" + GameMain.newBlock[3, 5].BlockGetColor(), lines[54]);
		Assert.Equal(new[] { "", "3;4" }, lines.Skip(55).Take(2));
		Assert.Equal("2;6", lines[198]);
	}
}
