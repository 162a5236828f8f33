using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void CameraIsLetterboxedToTheScreensAspect()
	{
		try
		{
			// Taller than the default 640x1024: the expected viewport is 0.96 of the height, with
			// (1 - 0.96) / 2 = 0.02 left below it, at full width.
			Screen.width = 1080;
			Screen.height = 1920;
			Play.Menu();
			Assert.Equal(0.02f, Camera.main.rect.y, 2);
			Assert.Equal(0.96f, Camera.main.rect.height, 2);
			Assert.Equal(1, Camera.main.rect.width);
			// Wider this time: the viewport is 0.898 of the width and centred, so x = (1 - 0.898)
			// / 2 ≈ 0.051, at full height.
			Screen.width = 768;
			Screen.height = 1024;
			Play.Menu();
			Assert.Equal(0.898f, Camera.main.rect.width, 3);
			Assert.Equal(0.051f, Camera.main.rect.x, 3);
			Assert.Equal(1, Camera.main.rect.height);
		}
		finally
		{
			Screen.width = 640;
			Screen.height = 1024;
		}
	}

	[Fact]
	public void MouseInteractiveRaisesItsEventsOnTheNearestObject()
	{
		Play.Menu();
		var events = new List<string>();
		// Both sprites are 2 wide at x 20, so each covers 19 to 21; Near, at z -1, is in front of
		// Far.
		foreach (var (name, z) in new[] { ("Far", 0f), ("Near", -1f) })
		{
			var gameObject = new GameObject(name);
			gameObject.transform.position = new Vector3(20, 0, z);
			gameObject.AddComponent<exSprite>().width = 2;
			MouseInteractive mouse = gameObject.AddComponent<MouseInteractive>();
			mouse.onMouseIn += (s, e) => events.Add(name + " in");
			mouse.onMouseOut += (s, e) => events.Add(name + " out");
			mouse.onMouseDown += (s, e) => events.Add(name + " down");
			mouse.onMouseUp += (s, e) => events.Add(name + " up");
			mouse.onClick += (s, e) => events.Add(name + " click");
		}
		// A box collider, where there is one, gives the area instead of the sprite.
		var box = new GameObject("Box");
		box.transform.position = new Vector3(30, 0, 0);
		// The default 1x1 box, shifted 2 to the right, covers x 31.5 to 32.5, so the tap at 30 on
		// the object itself misses and the tap at 32 clicks.
		box.AddComponent<BoxCollider>().center = new Vector3(2, 0, 0);
		box.AddComponent<MouseInteractive>().onClick += (s, e) => events.Add("Box click");
		Host.Frame();
		Player.Tap(20.5f, 0);
		Host.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(25, 0)));
		Host.Frame();
		Player.Tap(30, 0);
		Player.Tap(32, 0);
		// Only Near gets in, down and click, but the release is expected on both objects, and the
		// move to x 25 takes both of them out.
		Assert.Equal(new[] { "Near in", "Near down", "Far up", "Near up", "Near click", "Far out", "Near out", "Box click" }, events);
	}

	[Fact]
	public void ButtonsShowTheirPressedFrameSendTheirNumberAndDoNothingWhenDisabled()
	{
		Play.Menu();
		Host.Run(1.2f);
		exSpriteAnimation frames = GameObject.Find("SettingsButton").GetComponent<exSpriteAnimation>();
		Host.MouseDown(Camera.main.WorldToScreenPoint(new Vector3(5.53f, -9)));
		Assert.Equal(1, frames.frame);
		Host.MouseUp(Camera.main.WorldToScreenPoint(new Vector3(5.53f, -9)));
		Assert.Equal(0, frames.frame);
		Host.Run(1);
		Assert.True(Play.OnScreen("SettingsPanel"));
		GameObject.Find("SettingsBackButton").GetComponent<Button>().enabled = false;
		Setup.Tap(5.53f, -8);
		Assert.True(Play.OnScreen("SettingsPanel"));
	}

	[Fact]
	public void FpsCounterShowsTheFrameRate()
	{
		Play.Menu();
		// Host's frame is a fixed 0.02 s, so 1 / 0.02 = 50 frames a second.
		Host.Run(2.5f);
		Assert.Equal("FPS = 50.00", GameObject.Find("Fps").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void CloudsDriftLeftFrameByFrameAndWrapRound()
	{
		Play.Menu();
		Transform cloud = GameObject.Find("Cloud1").transform;
		Assert.Equal(1.995f, cloud.localPosition.x, 4);
		// The cloud moves 0.005 every second frame: Run(1) is 50 frames, or 25 steps, and 1.99 -
		// 0.125 = 1.865.
		Host.Frame();
		Assert.Equal(1.995f, cloud.localPosition.x, 4);
		Host.Frame();
		Assert.Equal(1.99f, cloud.localPosition.x, 4);
		Host.Run(1);
		Assert.Equal(1.865f, cloud.localPosition.x, 3);
		cloud.localPosition = new Vector3(-8.999f, 1, 0);
		// Two frames make one step, which takes the cloud to -9.004; it is then expected to wrap
		// round to 11.
		Host.Run(0.04f);
		Assert.Equal(11, cloud.localPosition.x);
		Assert.Equal(7.86f, GameObject.Find("Cloud2").transform.localPosition.x, 3);
	}

	[Fact]
	public void AnimationUVStepsTheOffsetAndResetsIt()
	{
		Play.Menu();
		Material material = GameObject.Find("SunSheet").GetComponent<Renderer>().material;
		Player.Command("send SunSheet StartAnimation");
		var offsets = new HashSet<float>();
		for (int i = 0; i < 30; i++)
		{
			Host.Frame();
			offsets.Add(material.GetTextureOffset("_MainTex").x);
			Assert.Equal(0.75f, material.GetTextureOffset("_MainTex").y);
		}
		Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, offsets.OrderBy(x => x));
		Player.Command("send SunSheet StopAnimation");
		Host.Run(0.5f);
		Assert.Equal(0.25f, material.GetTextureOffset("_MainTex").x);
		Assert.Equal(0.25f, material.GetTextureOffset("_MainTex").y);
	}

	[Fact]
	public void BinarySaverSavesAndLoadsBack()
	{
		string file = Path.Combine(Path.GetTempPath(), "arrow-blocks-saver.dat");
		BinarySaver.Save(new[] { "a", "1;2" }, file);
		Assert.Equal(new[] { "a", "1;2" }, (string[])BinarySaver.Load(file));
		File.Delete(file);
		Assert.Null(BinarySaver.Load(file));
	}
}
