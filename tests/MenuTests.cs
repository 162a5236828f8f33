/*
 * Checks the menu scene. On startup it writes and loads save2.dat, resets values on "ios" without
 * writing save1.dat, and fades the cover away. The tests also cover where the start and help
 * buttons lead and the opening and closing of the panels. Play.Menu deletes the save folder on
 * each call unless keepSave is set. Because of that, each test and each second start within a test
 * begins from a new save.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartMakesAndLoadsTheSaveAndTheCoverFadesAway()
	{
		Play.Menu();
		Assert.Equal("Menu", Host.sceneName);
		Assert.True(File.Exists(Path.Combine(Play.Folder, "save2.dat")));
		Assert.True(Menu.soundGame);
		Assert.False(Menu.thisFistGame);
		Assert.Equal(0, Menu.axeCounter);
		Assert.Equal(-9, GameObject.Find("Cover").transform.position.z);
		Host.Run(1.2f);
		// OnScreen treats x below 12 as visible, so x = 1000 means the cover has been moved off
		// screen.
		Assert.Equal(1000, GameObject.Find("Cover").transform.position.x);
		Play.NoErrors();

		// The iPhone resets the values instead of reading a save.
		Menu.soundGame = false;
		// This call deletes the folder again, so the missing save1.dat is not just left over from
		// the android start.
		Play.Menu("ios");
		Assert.True(Menu.soundGame);
		Assert.False(File.Exists(Path.Combine(Play.Folder, "save1.dat")));
	}

	[Fact]
	public void FirstStartRunsTheTutorialAndThenTheGame()
	{
		Play.Menu();
		Setup.Tap(5.53f, -3, 1.1f);
		Assert.Equal("HowTo", Host.sceneName);
		// The start button records 2 here, and Escape then leads to Game. The help button records
		// 1, and Escape then returns to Menu.
		Assert.Equal(2, Menu.resumeFromHelp);
		Host.KeyDown(KeyCode.Escape);
		Host.Run(3.1f);
		Assert.Equal("Game", Host.sceneName);
		Play.NoErrors();
	}

	[Fact]
	public void LaterStartsGoToTheGameOrToTheSubMenu()
	{
		Play.NewGame(1.1f);

		Play.Menu();
		// Setting both flags makes the start tap open GamePanel instead of the tutorial.
		Menu.thisFistGame = Menu.continueGame = true;
		Setup.Tap(5.53f, -3);
		Assert.True(Play.OnScreen("GamePanel"));
		Setup.Tap(5.53f, -8);
		Assert.False(Play.OnScreen("GamePanel"));
		Assert.Equal("Menu", Host.sceneName);
		Setup.Tap(5.53f, -3);
		Setup.Tap(5.53f, -6, 1.1f);
		Assert.Equal("Game", Host.sceneName);
		// Starting from the sub-menu clears continueGame.
		Assert.False(Menu.continueGame);
		Play.NoErrors();
	}

	[Fact]
	public void HowToPlayRunsTheTutorialAndReturnsToTheMenu()
	{
		Play.Menu();
		Setup.Tap(5.53f, -5, 1.1f);
		Assert.Equal("HowTo", Host.sceneName);
		Assert.Equal(1, Menu.resumeFromHelp);
		Assert.True(Menu.thisFistGame);
		Host.KeyDown(KeyCode.Escape);
		Host.Run(3.1f);
		Assert.Equal("Menu", Host.sceneName);
		Play.NoErrors();
	}

	[Fact]
	public void SettingsAndTheOtherPanelOpenAndClose()
	{
		Play.Menu();
		Setup.Tap(5.53f, -9);
		Assert.True(Play.OnScreen("SettingsPanel"));
		// Compared to two decimal places, because the dimmed value is only about 0.27.
		Assert.Equal(0.27f, GameObject.Find("MenuBackground").GetComponent<exSprite>().color.r, 2);
		Setup.Tap(5.53f, -8);
		Assert.False(Play.OnScreen("SettingsPanel"));
		Assert.Equal(1, GameObject.Find("MenuBackground").GetComponent<exSprite>().color.r);
		Setup.Tap(5.53f, -7);
		Assert.True(Play.OnScreen("OtherPanel"));
		Setup.Tap(5.53f, -8);
		Assert.False(Play.OnScreen("OtherPanel"));
		// The test makes four taps and expects four played clips.
		Assert.Equal(4, GameObject.Find("SoundManager").GetComponent<AudioSource>().played.Count);
		Play.NoErrors();
	}
}
