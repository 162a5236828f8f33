/*
 * Drives the tutorial scene through the test host and checks what each step leaves behind.
 * Tutorial opens the scene from a fresh menu. Ready advances frames until the HowTo component's
 * nextStep flag is set, and Next pairs that wait with a tap. One test plays every step, including
 * three drags, and compares the logged step numbers with a fixed sequence. The other test checks
 * the sound and exit buttons and the log lines they write.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HowToTests
{
	/// <summary>
	/// Starts from a fresh save, taps the spot that opens HowTo, and waits 1.1 seconds for the
	/// scene change. It then runs three more seconds before any step is taken.
	/// </summary>
	static void Tutorial()
	{
		Play.Menu();
		Setup.Tap(5.53f, -5, 1.1f);
		Assert.Equal("HowTo", Host.sceneName);
		Host.Run(3);
	}

	// Runs until the tutorial takes the next tap or drag.
	static void Ready()
	{
		while (!GameObject.Find("HowTo").GetComponent<HowTo>().nextStep) Host.Frame();
	}

	/// <summary>
	/// Each repetition waits for nextStep first, so no tap is spent before the tutorial can take
	/// it.
	/// </summary>
	static void Next(int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			Ready();
			Player.Tap(5, -5);
		}
	}

	[Fact]
	public void TheTutorialRunsItsStepsWithItsThreeDragsAndEnds()
	{
		Tutorial();
		Next();
		Ready();
		// Piece 6 dropped elsewhere comes back and the hint is shown again.
		Player.Drag(7.845f, -12.88f, 2.5f, -8.8f);
		Host.Run(2);
		Assert.Equal(new Vector3(7.845f, -12.88f, 0), GameObject.Find("6").transform.position);
		Player.Drag(7.845f, -12.88f, 6.5f, -8.8f);
		// After the good drop, the square at rows 7–8 and columns 6–7 holds colours 5, 2, 1 and 4,
		// listed row by row.
		Assert.Equal(new[] { 5, 2, 1, 4 }, new[] { HowTo.block[7, 6], HowTo.block[7, 7], HowTo.block[8, 6], HowTo.block[8, 7] }.Select(b => b.BlockGetColor()));
		Next(6);
		Ready();
		Assert.Equal(new Vector3(0.9f, -12.88f, 0), GameObject.Find("2").transform.position);
		Player.Drag(0.9f, -12.88f, 10.2f, -16);
		Host.Run(3);
		Assert.Equal(3, GameObject.Find("Trash").GetComponent<exSpriteAnimation>().frame);
		Next();
		Ready();
		Player.Drag(4.58f, -15.82f, 8.5f, -7.8f);
		Host.Run(5);
		// The drag into cells (6,9) and (7,9) leaves them empty, and the bomb counter then reads
		// "0".
		Assert.Equal(0, HowTo.block[6, 9].BlockGetColor());
		Assert.Equal(0, HowTo.block[7, 9].BlockGetColor());
		Assert.Equal("0", GameObject.Find("BombCounter").GetComponent<exSpriteFont>().text);
		Next();
		Host.Run(3.1f);
		Assert.Equal("Menu", Host.sceneName);
		// Substring(12) drops the 12-character prefix "This step = ", so "This step = 15" gives
		// 15.
		var steps = Host.log.Where(l => l.StartsWith("This step = ")).Select(l => int.Parse(l.Substring(12))).ToArray();
		// Step 3 appears twice, and 11, 14 and 18 never appear. The list pins down both the repeat
		// and the skipped steps.
		Assert.Equal(new[] { 1, 2, 3, 4, 3, 5, 6, 7, 8, 9, 10, 12, 13, 15, 16, 17, 19, 20 }, steps);
		Play.NoErrors();
	}

	[Fact]
	public void ExitAndSoundButtonsWorkAndAreLogged()
	{
		Tutorial();
		Assert.Equal(6, GameObject.Find("ExitButton").GetComponent<exSpriteAnimation>().frame);
		Setup.Tap(0.5f, 2.2f);
		Assert.False(Menu.soundGame);
		Assert.Equal(3, GameObject.Find("SoundButton").GetComponent<exSpriteAnimation>().frame);
		Assert.True(Play.Logged("Google event /Options_menu_help_buttons / /Options_menu_help_buttons / Sound_button"));
		// Exit at the last balloon, step 20, leaves as well.
		typeof(HowTo).GetField("gStep", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("HowTo").GetComponent<HowTo>(), 20);
		// The wait of 3.1 seconds covers the return to the Menu scene.
		Setup.Tap(10.5f, 2.2f, 3.1f);
		Assert.Equal("Menu", Host.sceneName);
		Assert.False(Menu.soundGame);
		Assert.True(Play.Logged("Google page /help_section_1"));
		Assert.True(Play.Logged("Exit_button"));
		Play.NoErrors();
	}
}
