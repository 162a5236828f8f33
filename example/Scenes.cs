/*
 * Builds each scene's objects in code. Register gives Host one builder per scene name, and each
 * builder makes GameObjects with Make or Sprite, adds the game's scripts and fills the public
 * fields those scripts read. Shared helpers add tweens, buttons that send their number to a target
 * object, tagged pieces with colliders, and prefabs through Host.MakePrefab. Every scene gets the
 * same camera and SoundManager from CameraAndSound, with the view centred at (5.53, -6.93). Sound
 * clips are made from a name only.
 */
using UnityEngine;

/// <summary>
/// Builds the objects of the game's three scenes, with the components and field values that their
/// scripts use, as the engine's scene files would. The art is blank: atlases without pictures.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each backdrop's ExTweenColor runs from its default white to this colour, so playing it
	/// darkens what lies behind a panel.
	/// </summary>
	static readonly Color Dim = new Color(0.27f, 0.23f, 0.15f, 1);

	public static void Register()
	{
		Host.RegisterScene("Menu", BuildMenu);
		Host.RegisterScene("Game", BuildGame);
		Host.RegisterScene("HowTo", BuildHowTo);
	}

	// With a parent, the place is relative to it.
	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		var gameObject = new GameObject(name);
		// The parent is set before localPosition so that the place is relative: ContinueButton at
		// (0, 2) inside GamePanel starts at world (25.53, -4).
		if (parent != null) gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	static GameObject Sprite(string name, float x, float y, float z, float width = 1, float height = 1, Transform parent = null)
	{
		GameObject gameObject = Make(name, x, y, z, parent);
		exSprite sprite = gameObject.AddComponent<exSprite>();
		sprite.width = width;
		sprite.height = height;
		return gameObject;
	}

	/// <summary>
	/// From and to are alpha values, and most fades use the default half second.
	/// </summary>
	static ExTweenAlpha Fade(GameObject gameObject, float from, float to, float duration = 0.5f)
	{
		ExTweenAlpha tween = gameObject.AddComponent<ExTweenAlpha>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		return tween;
	}

	static exSpriteFont Label(string name, float x, float y, Transform parent = null)
	{
		// Labels sit at z -0.5, nearer the camera at z -10 than sprites at 0.
		return Make(name, x, y, -0.5f, parent).AddComponent<exSpriteFont>();
	}

	static Button MakeButton(string name, int number, GameObject target, float x, float y, Transform parent = null)
	{
		// Buttons are 3 × 1, and inside a panel they sit 0.1 in front of it.
		GameObject gameObject = Sprite(name, x, y, parent == null ? 0 : -0.1f, 3, 1, parent);
		gameObject.AddComponent<exSpriteAnimation>().SetFrame("AllButton", 0);
		Button button = gameObject.AddComponent<Button>();
		button.number = number;
		button.target = target;
		return button;
	}

	// A panel that slides from off screen (to the right) to the given place.
	static ExTweenPosition Panel(string name, float x, float y)
	{
		// The panel starts 20 units to the right, beyond the x 12 edge that Player.OnScreen uses,
		// and at z -6, in front of the field.
		GameObject gameObject = Sprite(name, x + 20, y, -6, 8, 8);
		ExTweenPosition tween = gameObject.AddComponent<ExTweenPosition>();
		// From is that start place, so ExTween.Reset or Play(false) sends the panel back off
		// screen.
		tween.from = new Vector3(x + 20, y, -6);
		tween.to = new Vector3(x, y, -6);
		tween.duration = 0.5f;
		return tween;
	}

	static ExTweenColor Backdrop(string name)
	{
		// At 13 × 21 and centred on the camera, the backdrop covers the 20-unit-high view from
		// behind, at z 5.
		ExTweenColor tween = Sprite(name, 5.53f, -6.93f, 5, 13, 21).AddComponent<ExTweenColor>();
		tween.to = Dim;
		tween.duration = 0.5f;
		return tween;
	}

	// The camera, letterboxed by cameraScript, and the SoundManager with the scene's AudioSource.
	static void CameraAndSound()
	{
		GameObject camera = Make("Main Camera", 5.53f, -6.93f, -10);
		// The tag lets Camera.main find this camera, which Player's taps and drags need.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 10;
		camera.AddComponent<cameraScript>();
		GameObject sound = Make("SoundManager", 0, 0, 0);
		// The AudioSource goes on first because SoundManager.Start reads it to apply the saved
		// sound setting.
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>();
	}

	static GameObject BlockPrefab(string name)
	{
		GameObject block = Sprite(name, 0, 0, 0);
		// A one-second fade to 0 and a default 1-to-0 scale tween, both played by
		// GameMain.TurnBlocks on a cleared block while it destroys that block after 1 s.
		Fade(block, 1, 0, 1);
		block.AddComponent<ExTweenScale>();
		// The scripts keep Host.MakePrefab's result, not the object built here.
		return Host.MakePrefab(block);
	}

	static Transform BalloonPrefab()
	{
		GameObject balloon = Sprite("ScoreBalloon", 0, 0, 0, 2, 1);
		balloon.AddComponent<exSpriteAnimation>();
		return Host.MakePrefab(balloon).transform;
	}

	static GameObject Piece(string name, string tag, float x, float y)
	{
		GameObject piece = Make(name, x, y, 0);
		piece.tag = tag;
		// The 2 × 2 collider gives taps a target the size of the piece.
		piece.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		return piece;
	}

	// The axe or bomb: a tagged piece with its animated child.
	static GameObject Axe(string name, float x, float y)
	{
		GameObject axe = Piece(name, "Bomb", x, y);
		// The animated child sits at its parent's place and shows frame 9 of clip Axe.
		Sprite("AxeAnimation", 0, 0, 0, 2, 2, axe.transform).AddComponent<exSpriteAnimation>().SetFrame("Axe", 9);
		return axe;
	}

	static AudioClip[] ScoreSounds()
	{
		var clips = new AudioClip[6];
		for (int i = 0; i < clips.Length; i++) clips[i] = new AudioClip("score" + i);
		return clips;
	}

	static void BuildMenu()
	{
		GameObject menuObject = Make("Menu", 0, 0, 0);
		// Menu and MenuButtonListener share the object that every menu button targets, so each
		// click's ButtonMesendger message reaches it with the button's number.
		Menu menu = menuObject.AddComponent<Menu>();
		menuObject.AddComponent<MenuButtonListener>();
		CameraAndSound();
		menu.clickButton = new AudioClip("click");
		menu.ColorizeObject = new[] { Backdrop("MenuBackground") };
		GameObject cover = Sprite("Cover", 5.53f, -6.93f, -9, 13, 21);
		Fade(cover, 1, 0);
		menu.BackgroundA = cover.transform;

		// Numbers 1, 5, 7 and 8 go to the buttons always on screen, and 2, 3, 4, 6 and 9 to those
		// riding on the panels.
		MakeButton("StartButton", 1, menuObject, 5.53f, -3);
		MakeButton("HowToButton", 5, menuObject, 5.53f, -5);
		MakeButton("OtherButton", 7, menuObject, 5.53f, -7);
		MakeButton("SettingsButton", 8, menuObject, 5.53f, -9);
		ExTweenPosition gamePanel = Panel("GamePanel", 5.53f, -6);
		MakeButton("ContinueButton", 2, menuObject, 0, 2, gamePanel.transform);
		MakeButton("NewGameButton", 3, menuObject, 0, 0, gamePanel.transform);
		MakeButton("BackButton", 4, menuObject, 0, -2, gamePanel.transform);
		ExTweenPosition otherPanel = Panel("OtherPanel", 5.53f, -6);
		MakeButton("CloseButton", 6, menuObject, 0, -2, otherPanel.transform);
		ExTweenPosition settingsPanel = Panel("SettingsPanel", 5.53f, -6);
		MakeButton("SettingsBackButton", 9, menuObject, 0, -2, settingsPanel.transform);
		menu.SubMenuTweenPosition = new[] { gamePanel, otherPanel, settingsPanel };

		GameObject sky = Make("Sky", 0, 0, 1);
		MenuSunLive sun = sky.AddComponent<MenuSunLive>();
		sun.sunDisk = new[] { Sprite("Cloud1", 2, 1, 1, 3, 1, sky.transform).transform, Sprite("Cloud2", 8, 2, 1, 3, 1, sky.transform).transform };
		// Fps is a TextMesh, so Player.Show lists it among the labels.
		Make("Fps", 0, 2.5f, 0).AddComponent<TextMesh>().gameObject.AddComponent<FpsCounter>();
		GameObject sheet = Make("SunSheet", 10, 2, 1);
		sheet.AddComponent<Renderer>();
		AnimationUV animation = sheet.AddComponent<AnimationUV>();
		animation.size = new Vector2(0.25f, 0.25f);
	}

	static void BuildGame()
	{
		GameObject gameObject = Make("GameMain", 0, 0, 0);
		GameMain game = gameObject.AddComponent<GameMain>();
		gameObject.AddComponent<GameCenterWork>().enabled = false;
		CameraAndSound();

		game.parent = Make("Field", 0, 0, 0).transform;
		game.cloneBlock = BlockPrefab("Block");
		game.cloneBalloon = BalloonPrefab();
		game.crackBlock = Host.MakePrefab(Sprite("Crack", 0, 0, 0)).transform;
		game.atlasBlock = new exAtlas("Blocks");
		// The sign is parked 50 units right of the view at z -5.5 and fades in from 0.
		GameObject noFreeSpace = Sprite("NoFreeSpace", 55.6f, 1.8f, -5.5f, 8, 2);
		Fade(noFreeSpace, 0, 1);
		game.blockNoFreeSpace = noFreeSpace.transform;
		// In front of the game while a panel is up: GameMain's ray cast and the taps stop at it.
		GameObject backField = Sprite("BackField", 55.53f, 2, -5, 13, 21);
		backField.AddComponent<BoxCollider>().size = new Vector3(13, 21, 1);
		backField.AddComponent<MouseInteractive>();
		game.backField = backField.transform;
		GameObject trash = Sprite("Trash", 10.23f, -15.69f, 0.5f, 2, 2);
		trash.AddComponent<exSpriteAnimation>();
		game.trashTransform = trash.transform;
		// At x 100 the marker stays out of view until it is moved.
		game.thisPlace = Sprite("TargetMarker", 100, 0, -0.9f, 2, 2).transform;
		GameObject cover = Sprite("Cover", 5.53f, -6.925f, -9, 13, 21);
		game.tweenAlphaBackground = Fade(cover, 1, 0);
		game.ColorizeObject = new[] { Backdrop("GameBackground") };

		game.instantBlock = new GameObject[6];
		// Slot 5 is the waiting piece: only slots 0..4 can be picked up.
		for (int i = 0; i < 6; i++) game.instantBlock[i] = Piece(string.Empty + i, i < 5 ? "InstBlock" : "Untagged", 0, 0);
		// Pieces are named "0" to "5" by slot and the axe takes the next name, "6", which is how
		// Player.Show finds them.
		Axe("6", 4.6f, -16);
		game.axeCounterGame = Label("AxeCounter", 6, -16.5f);
		game.scoreText = Label("Score", 5.53f, 1.8f);

		MakeButton("PauseButton", 1, gameObject, 0.5f, 1.8f);
		MakeButton("ShopButton", 10, gameObject, 7.5f, -16);
		Button undo = MakeButton("UndoButton", 9, gameObject, 10.5f, 1.8f);
		// Under Button's rules, undo shows frame 19 when pressed and 18 when released, and it
		// starts disabled.
		undo.index1 = 18;
		undo.index2 = 19;
		undo.enabled = false;
		// btnBackStep is the undo button's own exSpriteAnimation, so frames set through it show on
		// the button, starting at frame 20.
		game.btnBackStep = undo.GetComponent<exSpriteAnimation>();
		game.btnBackStep.SetFrame("AllButton", 20);

		// All these buttons send to GameMain, and NewGameButton and MenuButton each appear twice
		// with different numbers (5 and 7, 3 and 8), so the number, not the name, tells the clicks
		// apart.
		ExTweenPosition pause = Panel("PausePanel", 5.53f, -6);
		game.bestScore = Label("BestScore", 0, 3, pause.transform);
		MakeButton("ResumeButton", 4, gameObject, 0, 1.5f, pause.transform);
		MakeButton("MenuButton", 3, gameObject, 0, 0, pause.transform);
		MakeButton("NewGameButton", 5, gameObject, 0, -1.5f, pause.transform);
		MakeButton("HowToButton", 6, gameObject, 0, -3, pause.transform);
		ExTweenPosition result = Panel("ResultPanel", 5.53f, -6);
		// The result panel shows frame 1 of clip Windows.
		result.gameObject.AddComponent<exSpriteAnimation>().SetFrame("Windows", 1);
		game.resultScore = Label("ResultScore", 0, 3, result.transform);
		game.bestScore2 = Label("BestScore2", 0, 2, result.transform);
		MakeButton("NewGameButton", 7, gameObject, 0, 0, result.transform);
		MakeButton("MenuButton", 8, gameObject, 0, -1.5f, result.transform);
		ExTweenPosition shop = Panel("ShopPanel", 5.53f, -6);
		game.axeCounterShop = Label("ShopAxeCounter", 0, 2, shop.transform);
		MakeButton("CloseButton", 11, gameObject, 0, -2, shop.transform);
		// PauseBar slides in lower, at y -11, carrying the sound button.
		ExTweenPosition pauseBar = Panel("PauseBar", 5.53f, -11);
		MakeButton("SoundButton", 2, gameObject, 0, 0, pauseBar.transform);
		game.ExTweenPositionMenu = new[] { pause, result, shop, pauseBar };

		game.scoreSound = ScoreSounds();
		game.clickButton = new AudioClip("click");
		game.soundDrag = new AudioClip("drag");
		game.soundDrop = new AudioClip("drop");
	}

	static void BuildHowTo()
	{
		GameObject gameObject = Make("HowTo", 0, 0, 0);
		HowTo howTo = gameObject.AddComponent<HowTo>();
		CameraAndSound();

		howTo.cloneBlock = BlockPrefab("Block");
		howTo.cloneBalloon = BalloonPrefab();
		howTo.crackBlock = Host.MakePrefab(Sprite("Crack", 0, 0, 0)).transform;
		howTo.cloneShine = Host.MakePrefab(Sprite("CellShine", 0, 0, 0)).transform;
		howTo.atlasBlock = new exAtlas("Blocks");
		howTo.parent = Make("Field", 0, 0, 0).transform;
		howTo.parentShine = Make("Shines", 0, 0, 0).transform;
		GameObject cover = Sprite("Cover", 5.53f, -6.93f, -9, 13, 21);
		Fade(cover, 1, 0);
		howTo.backGround = cover.transform;
		GameObject marker = Sprite("TargetMarker", 100, 0, -2.08f, 2, 2);
		marker.AddComponent<exSpriteAnimation>();
		howTo.thisPlace = marker.transform;
		GameObject trash = Sprite("Trash", 10.23f, -15.69f, 0.5f, 2, 2);
		howTo.trash = trash.AddComponent<exSpriteAnimation>();
		howTo.numberBomb = Label("BombCounter", 6, -16.5f);
		howTo.numberBomb.text = "1";

		// The balloon waits above the view at y 20 and fades in from 0.
		GameObject balloon = Sprite("Balloon", 5.53f, 20, -1, 8, 4);
		balloon.AddComponent<exSpriteAnimation>();
		Fade(balloon, 0, 1);
		howTo.balloon = balloon.transform;
		howTo.Arrow = Helper("Arrow");
		howTo.DotLine = Helper("DotLine");
		howTo.Shine = Helper("Shine");
		howTo.PointToText = Helper("PointToText");
		howTo.OtherArrow1 = Helper("OtherArrow1");
		howTo.OtherArrow2 = Helper("OtherArrow2");
		howTo.OtherArrow3 = Helper("OtherArrow3");
		howTo.OtherArrow4 = Helper("OtherArrow4");
		howTo.OtherArrow5 = Helper("OtherArrow5");
		howTo.OtherArrow6 = Helper("OtherArrow6");
		// Fade returns the tween, which is what the field holds, and the label's text is set
		// through that same object.
		howTo.TapToContinue = Fade(Label("TapToContinue", 5.53f, -16).gameObject, 0, 1);
		howTo.TapToContinue.GetComponent<exSpriteFont>().text = "Tap to continue";

		howTo.instantBlock = new GameObject[8];
		// There are eight pieces named "0" to "7", only slot 2 is tagged Return, and the axe is
		// named "8".
		for (int i = 0; i < 8; i++) howTo.instantBlock[i] = Piece(string.Empty + i, i == 2 ? "Return" : "InstBlock", 0, 0);
		howTo.axe = Axe("8", 4.58f, -15.82f).transform;

		howTo.scoreSound = ScoreSounds();
		howTo.clickButton = new AudioClip("click");
		howTo.soundDrag = new AudioClip("drag");
		howTo.soundDrop = new AudioClip("drop");

		HowtoButtonListener listener = gameObject.AddComponent<HowtoButtonListener>();
		listener.HowtoScript = howTo;
		// With no target these buttons send no ButtonMesendger, and HowtoButtonListener holds them
		// instead.
		Button sound = MakeButton("SoundButton", 0, null, 0.5f, 2.2f);
		// As a check button it shows frame 2 when checked and 3 when not, and it ignores press and
		// release.
		sound.checkButton = true;
		sound.index1 = 2;
		sound.index2 = 3;
		listener.button = new[] { MakeButton("ExitButton", 0, null, 10.5f, 2.2f), sound };
	}

	// The tutorial's balloon helpers, shown and hidden with the balloon.
	static Transform Helper(string name)
	{
		// Helpers start at x 100, out of view, and fade in from 0.
		GameObject helper = Sprite(name, 100, 0, -1);
		helper.AddComponent<exSpriteAnimation>();
		Fade(helper, 0, 1);
		return helper.transform;
	}
}
