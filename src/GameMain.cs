/*
 * Runs one session of a tile-matching board: a 12 × 12 field of coloured arrow tiles, a queue of
 * six 2 × 2 pieces the player drags onto free spots, an axe that smashes a 2 × 2 area, and a trash
 * slot for discarding pieces. Start either builds a random field and queue or rebuilds both from
 * SaveLoad.stroka. MouseInput and the drag coroutines turn a release into AddInstantBlockToArray,
 * which writes into the static block grid, snapshots the state for undo, starts TurnBlocks and
 * shifts the queue. Finder flood-fills same-coloured groups of three or more, and ScoreBalloon
 * turns each group into points with a rising multiplier. The flags dontPush, dragBlock, moveMenu
 * and pauseGame and the counter turnedBlocks hold back input while animations run, and state is
 * written to SaveLoad on pause, quit and menu exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameMain : MonoBehaviour {

	public Transform parent;
	public Transform cloneBalloon;
	public Transform blockNoFreeSpace;
	public Transform backField;
	public Transform trashTransform;
	public Transform crackBlock;
	/// <summary>
	/// Parent objects of the queued pieces; slots 0 to countOtherBlock-1 hold pieces, and
	/// GetVectorPosition gives each slot's resting place.
	/// </summary>
	public GameObject[] instantBlock = new GameObject[9];
	public GameObject cloneBlock;
	
	public exAtlas atlasBlock;
	
	public static int mainScore = 0;
	private int subScore = 0;
	private int multipliScore = 0;
	private int oldScore = 0;
	private int turnedBlocks = 0;
	private bool dragBlock = false;
	/// <summary>
	/// True between a placement and the next undo, axe use or discard; it decides whether the undo
	/// button works.
	/// </summary>
	public static bool stepBack = false;
	private bool pauseGame = false;
	/// <summary>
	/// Blocks picking up a piece. It is set on pickup and cleared once the piece has settled
	/// (AnimationMoveBlock, SlowPositing) or the axe missed.
	/// </summary>
	private bool dontPush = false;
	/// <summary>
	/// While true, Finder clears groups without balloons or points.
	/// </summary>
	private bool firstScore = false;
	/// <summary>
	/// True while AdditionalScore animates the score text; Find4Free waits for it before showing
	/// the game-over screen.
	/// </summary>
	private bool additionalScoce = false;
	private bool openShop = false;
	private bool endGame = false;
	private string collisionTag;
	private string screenshotFilename = "iArrowsSocial.png";
  
	/// <summary>
	/// Indexed [row, column]. The cell is drawn at world (column, -row), colour 0 means empty, and
	/// a cell's id is row * widthField + column.
	/// </summary>
	public static BlockClass[,] block;
	/// <summary>
	/// Indexed [quarter, slot]. Quarters 0 to 3 are the top-left, bottom-left, top-right and
	/// bottom-right tiles of a 2 × 2 piece, matching the offsets in CreateLittleBlock.
	/// </summary>
	public static BlockClass[,] newBlock;
	/// <summary>
	/// Undo snapshots. SaveOldStep copies only colour and direction into them, and StepForBack
	/// reads them back.
	/// </summary>
	public static BlockClass[,] backBlock;
	public static BlockClass[,] backNewBlock;
	public static int widthField;
	public static int heightField;
	public static int countOtherBlock;
	public static int backScore;
	/// <summary>
	/// Discards used this game. The trash accepts a piece only while this is below 3; being static
	/// it outlives scene loads, and the new-game paths reset it.
	/// </summary>
	public static int trashCounter;
	
	/// <summary>
	/// Number of colours a tile can take; colours are drawn from 1 to this value.
	/// </summary>
	private int diffical;
	
	/// <summary>
	/// Cell ids gathered by DeleteCell during one Finder pass; duplicates are never added.
	/// </summary>
	public ArrayList findCells;
  	public ArrayList tempBlocks;
  	public ArrayList tempDirection;
	
	public exSpriteFont scoreText;
	public exSpriteFont resultScore;
	public exSpriteFont bestScore;
	public exSpriteFont bestScore2;
	public exSpriteFont axeCounterShop;
	public exSpriteFont axeCounterGame;
	public ExTweenAlpha tweenAlphaBackground;
	/// <summary>
	/// Indexed by MoveMenu's menu argument: ButtonMesendger uses 0 for pause, 1 after the field
	/// fills and 2 for the shop, and 3 moves along with 0 and 2.
	/// </summary>
	public ExTweenPosition[] ExTweenPositionMenu = new ExTweenPosition[0];
	public ExTweenColor[] ColorizeObject = new ExTweenColor[0];
	/// <summary>
	/// Marker for the target cell while dragging; it is hidden by moving it to x = 100.
	/// </summary>
	public Transform thisPlace;
	public exSpriteAnimation btnBackStep;
	
	private AudioSource secondAudioSource;
  	public AudioClip[] scoreSound = new AudioClip[6];
	public AudioClip clickButton;
	public AudioClip soundDrag;
	public AudioClip soundDrop;
	
	/// <summary>
	/// True while MoveMenu runs, so MouseInput ignores presses during menu slides and scene
	/// changes.
	/// </summary>
	private bool moveMenu = false;
	
	public static int swithHelp = 0;
	public bool useTweetSheet;
	
	//Get the camera that we will cast a ray from
	private Camera mainCamera;	
	private RaycastHit hit;
	private Ray ray;
	
	/// <summary>
	/// Sprites of score balloons and their multiplier badges, kept so ColorizeBackground can dim
	/// and restore them.
	/// </summary>
	private List<exSprite> balloonScore;
	
	//UpdateScore delegate and event.
	public delegate void UpdateAllScoreInGameCenter();
	/// <summary>
	/// Raised from OnApplicationQuit and OnApplicationPause when the best score improves.
	/// </summary>
	public static event UpdateAllScoreInGameCenter updateAllScore;
	
	//UpdateScore delegate and event.
	public delegate void TopScoreInLiderBoardGameCenter();
	public static event TopScoreInLiderBoardGameCenter updateTopScore;
	
	void Start(){
		mainCamera = Camera.main;
		secondAudioSource = GameObject.Find("SoundManager").GetComponent <AudioSource>();		
		// Must be set before the newBlock arrays are allocated, since their second dimension is
		// the number of queue slots.
		countOtherBlock = 6;		
		newBlock = new BlockClass[4, countOtherBlock];
		backNewBlock = new BlockClass[4, countOtherBlock];
		// Set before CreateField or LoadLevel runs, both of which size the grids from these
		// values.
		widthField = 12;
		heightField = 12;
		stepBack = false;
		dragBlock = false;
		pauseGame = false;
		additionalScoce = false;
		turnedBlocks = 0;
		swithHelp = 0;
		multipliScore = 0;
		subScore = 0;
		oldScore = 0;
		mainScore = 0;

		firstScore = false;
		if(diffical == 0){
			diffical = 6;
		}
		
		findCells = new ArrayList();
		tempBlocks = new ArrayList();
		tempDirection = new ArrayList();
		balloonScore = new List<exSprite>();
		
		// A fresh game builds a random field and queue; a continued one restores the saved layout
		// instead.
		if(!Menu.continueGame){
			// Blocks drags until TurnBlocks clears it after the first scan, so no piece can be
			// picked up while the field is still being built.
			dontPush = true;
			StartCoroutine(CreateField());
			StartCoroutine(Create4Block());

		}else{
			// Loads the save and starts LoadLevel, which rebuilds block, backBlock, newBlock and
			// backNewBlock from the saved strings.
			EditTXTFile(3);
		}
		
		scoreText.text = "" + mainScore;
		trashTransform.GetComponent <exSpriteAnimation>().SetFrame("Trash", trashCounter);
		if(MenuButtonListener.gameCenterOn){
			GetComponent<GameCenterWork>().enabled = true;
		}
		// Takes the fade cover off screen after 1.1 s, the same delay CreateField waits before its
		// first scan.
		StartCoroutine(StartingGame());
		
		axeCounterGame.text = axeCounterShop.text = string.Empty + Menu.axeCounter;
	}
	
	void Update () {
		//home button click
        if (Input.GetKeyDown(KeyCode.Home))
        {
            GAAndroid.sendEvent("hardware", "press_button", "home");
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("press_button", "home");
            FlurryAndroid.logEvent("hardware", parameters);
        }

        // back button click
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GAAndroid.sendEvent("hardware", "press_button", "back");
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("press_button", "back");
            FlurryAndroid.logEvent("hardware", parameters);
			// Escape toggles pause during play. When the pause was opened through the shop,
			// closing slides menu 2 away instead of menu 0.
			if(!endGame){
				pauseGame = !pauseGame;
				if(pauseGame){
					StartCoroutine(MoveMenu(0, true, 0));
					bestScore.text = string.Empty + Menu.bestScore;
					bestScore2.text = string.Empty + Menu.bestScore;
					ColorizeBackground(true);
				}else{
					if(!openShop){
						ColorizeBackground(false);
						StartCoroutine(MoveMenu(0, false, 0));
						pauseGame = false;
					}else{
						openShop = false;
						ColorizeBackground(false);
						StartCoroutine(MoveMenu(2, false, 0));
						pauseGame = false;
					}
				}
			}else{
				// After the field has filled, Escape leaves for the menu and saves new-game state,
				// so no continue is offered.
				Menu.continueGame = false;
				StartCoroutine(MoveMenu(1, false, 1));
				EditTXTFile(2);
			}
        }
		
        // menu button click
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            GAAndroid.sendEvent("hardware", "press_button", "menu");
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("press_button", "menu");
            FlurryAndroid.logEvent("hardware", parameters);
        }
		
		MouseInput();
	}
	
	public IEnumerator StartingGame(){
		yield return new WaitForSeconds(1.1f);
		tweenAlphaBackground.transform.position = new Vector3(1000.0f, 1000.0f, 1000.0f);
	}
	
	public IEnumerator CreateField(){
		backBlock = new BlockClass[widthField, heightField];
		block = new BlockClass[widthField, heightField];
		for (int i = 0; i < widthField; i++) {
			for (int j = 0; j < heightField; j++) {
				// Every cell gets a BlockClass, empty ones included, with no visible object, so
				// the rest of the class can read any cell's colour without a null check.
				block[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
				block[i, j].BlockCreateObject(i * widthField + j, null, new Vector3(j, -i, 0));
				block[i, j].BlockSetDirection(0);
				block[i, j].BlockSetColor(0);
				
				backBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
				backBlock[i, j].BlockCreateObject(i * widthField + j, null, new Vector3(j, -i, 0));
				backBlock[i, j].BlockSetDirection(0);
				backBlock[i, j].BlockSetColor(0);
			}
		}
		
	    int counter = 0;
	    // Places 40 tiles on distinct cells. A draw that hits an occupied cell does not count, so
	    // the loop runs until exactly 40 tiles are down, which the 144 cells always allow.
	    while (counter < 40) {
	      	int iC = Random.Range(0, widthField);
	      	int jC = Random.Range(0, heightField);
	      	int locDirection = Random.Range(1, 5); //от 1 до 4-х
			int locColor = Random.Range(1, diffical + 1);
			
			if(block[iC, jC].BlockGetDirection () == 0 ){
				block[iC, jC].BlockSetDirection(locDirection);
				block[iC, jC].BlockSetColor(locColor);
				
				// Recreating with cloneBlock replaces the invisible placeholder with a visible
				// tile at the same cell.
				block[iC, jC].BlockCreateObject(iC * widthField + jC, cloneBlock, new Vector3(jC, -iC, 0));
				block[iC, jC].BlockGetObject().transform.parent = parent;
				
				SetTexture(locColor, block[iC, jC].BlockGetObject(), locDirection);
				counter++;
			}
		}
		yield return new WaitForSeconds(1.1f);
		// Clears any matches the random layout happened to create, without scoring them.
		firstScore = true;
		StartCoroutine(TurnBlocks(1));
		Menu.continueGame = true;
		yield return null;
	}
	
	private void SetTexture(int locColor, GameObject locBlock, int locDirection){
		// The atlas holds four direction frames per colour. For example, colour 2 with direction 3
		// selects sprite (2 - 1) * 4 + 3 = 7.
		locBlock.GetComponent<exSprite>().SetSprite(atlasBlock, (locColor - 1) * 4 + locDirection);
	}
	
	/// <summary>
	/// Returns the row above, or -1 at the top edge. DetectDown, DetectLeft and DetectRight do the
	/// same for the other sides, and callers test for -1 before indexing block.
	/// </summary>
	public int DetectUp(int number){
		int n = number - 1;
		if (n < 0)
			return -1;
		return n;
	}
	
	public int DetectDown(int number){
		int n = number + 1;
		if (n >= heightField){
			return -1;
		}
		return n;
	}
	
	public int DetectLeft(int number){
		int n = number - 1;
		if (n < 0){
			return -1;
		}
		return n;
	}
	
	public int DetectRight(int number){
		int n = number + 1;
		if (n == heightField){
			return -1;
		}
		return n;
	}
	
	/// <summary>
	/// Scans every cell. Each cell that starts a match seeds a flood fill whose size becomes one
	/// score balloon, and the matched cells are emptied only after the whole scan, so every seed
	/// sees the field as it was.
	/// </summary>
	private void Finder(){
		tempBlocks.Clear();
		findCells.Clear();
		int sizeField = widthField * heightField;
		for (var i = 0; i < widthField; i++) {
			for (var j = 0; j < heightField; j++) {
				sizeField--;
				if (sizeField < 0){
					return;
				}
				// A cell already gathered by an earlier fill adds nothing, so subScore stays 0 and
				// the same group is never scored twice.
				if (FindDirect(i, j) == 1) {
					subScore = 0;
					DeleteCell(i, j, 0);
					// multipliScore rises with each scored group in the pass.
					// AddInstantBlockToArray resets it to 0 before each placement scan.
					if(subScore > 0 && !firstScore){
						StartCoroutine(ScoreBalloon(new Vector3(j, -i, -1), subScore, multipliScore));
						multipliScore++;
					}
				}
			}
		}
		// Turns the id back into a cell; for example, id 29 with widthField 12 is row 2, column 5.
		foreach (int locNumber in findCells){
			int iPos = locNumber / widthField;	//row
			int jPos = locNumber - iPos * widthField;	//column
			block[iPos, jPos].BlockSetColor(0);
			block[iPos, jPos].BlockSetDirection(0);
			// The emptied cells' objects are collected in tempBlocks rather than destroyed here.
			tempBlocks.Add(block[iPos, jPos].BlockGetObject());
		}
	}
	
	/// <summary>
	/// Returns 1 when the cell has a colour and at least two of its four neighbours share it,
	/// checking all six pairs. For example, if (5,5), (4,5) and (5,6) are colour 2, the first test
	/// matches. In a straight run of three only the middle cell passes; the ends are reached
	/// through DeleteCell.
	/// </summary>
	public int FindDirect(int i, int j) {
		int tempColor = block[i, j].BlockGetColor();
		if (tempColor == 0){
			return -1;
		}
		
		if( DetectUp(i) != -1 &&
			DetectRight(j) != -1 &&
			block[DetectUp(i), j].BlockGetColor() == tempColor && 
			block[i, DetectRight(j)].BlockGetColor() == tempColor ){
			return 1;
		}
		
		if( DetectUp(i) != -1 &&
			DetectDown(i) != -1 &&
			block[DetectUp(i), j].BlockGetColor() == tempColor && 
			block[DetectDown(i), j].BlockGetColor() == tempColor ){
			return 1;
		}
		
		if( DetectUp(i) != -1 &&
			DetectLeft(j) != -1 &&
			block[DetectUp(i), j].BlockGetColor() == tempColor && 
			block[i, DetectLeft(j)].BlockGetColor() == tempColor ){
			return 1;
		}
		
		if( DetectRight(j) != -1 &&
			DetectDown(i) != -1 &&
			block[i, DetectRight(j)].BlockGetColor() == tempColor && 
			block[DetectDown(i), j].BlockGetColor() == tempColor ){
			return 1;
		}
		
		if( DetectRight(j) != -1 &&
			DetectLeft(j) != -1 &&
			block[i, DetectRight(j)].BlockGetColor() == tempColor && 
			block[i, DetectLeft(j)].BlockGetColor() == tempColor ){
			return 1;
		}
		
		if( DetectDown(i) != -1 &&
			DetectLeft(j) != -1 &&
			block[DetectDown(i), j].BlockGetColor() == tempColor && 
			block[i, DetectLeft(j)].BlockGetColor() == tempColor ){
			return 1;
		}
		
		return -1;
  	}
	/// <summary>
	/// Recursive flood fill over same-coloured orthogonal neighbours that adds each new cell id to
	/// findCells and counts it in subScore. oldDirection names the side the call came from (1 up, 2
	/// down, 3 left, 4 right), so the fill does not step straight back, and the findCells search
	/// stops any other revisit.
	/// </summary>
	private void DeleteCell(int i, int j, int oldDirection){
		bool testExists = false;
		int tempColor = block[i, j].BlockGetColor();
		foreach (int locNumber in findCells) {
			if (locNumber == i * widthField + j) {
				testExists = true;
				break;
			}
		}
		if (!testExists) {
			findCells.Add(i * widthField + j);
			subScore++;
			// Continues only from a cell that has a same-coloured neighbour.
			if (FindSelectDirect(i, j) == 1) {
				if (oldDirection != 1 && DetectUp(i) != -1 && block[DetectUp(i), j].BlockGetColor() == tempColor)
					DeleteCell(DetectUp(i), j, 2);
				if (oldDirection != 2 && DetectDown(i) != -1 && block[DetectDown(i), j].BlockGetColor() == tempColor)
					DeleteCell(DetectDown(i), j, 1);
				if (oldDirection != 3 && DetectLeft(j) != -1	&& block[i, DetectLeft(j)].BlockGetColor() == tempColor)
					DeleteCell(i, DetectLeft(j), 4);
				if (oldDirection != 4 && DetectRight(j) != -1 && block[i, DetectRight(j)].BlockGetColor() == tempColor) {
					DeleteCell(i, DetectRight(j), 3);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns 1 if any single orthogonal neighbour shares the cell's colour, otherwise 0; empty
	/// cells give 0.
	/// </summary>
	public int FindSelectDirect (int i, int j){
		int tempColor = block[i, j].BlockGetColor();
		if (tempColor == 0) {
			return 0;
		}
		if (DetectUp(i) != -1 && block[DetectUp(i), j].BlockGetColor() == tempColor)
			return 1;
		if (DetectDown(i) != -1 && block[DetectDown(i), j].BlockGetColor() == tempColor)
			return 1;
		if (DetectLeft(j) != -1 && block[i, DetectLeft(j)].BlockGetColor() == tempColor) {
			return 1;
		}
		if (DetectRight(j) != -1 && block[i, DetectRight(j)].BlockGetColor() == tempColor) {
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Shows a balloon for a group of score cells at a field position and adds its points. Groups
	/// after the first wait 0.1 s and get a multiplier badge 2.4 units to the right as a child of
	/// the balloon, so the badge is destroyed along with it after 2 s.
	/// </summary>
	public IEnumerator ScoreBalloon(Vector3 position, int score, int multipli){
		if(multipli > 0){
			yield return new WaitForSeconds(0.1f);
		}
		Transform balloon = Instantiate(cloneBalloon, position, Quaternion.identity) as Transform;
		balloon.GetComponent <exSpriteAnimation>().SetFrame("Score", ScoreToVector(score));
		// While paused the balloon is drawn in the dimmed colour right away; it is tracked either
		// way, so ColorizeBackground brings it back to white.
		if(pauseGame){
			balloon.GetComponent <exSprite>().color = new Color(0.27f, 0.23f, 0.15f, 1);
		}
		balloonScore.Add(balloon.GetComponent <exSprite>());
		
		if(multipli > 0){
			Transform balloonm = Instantiate(cloneBalloon, position + new Vector3(2.4f, 0, 0), Quaternion.identity) as Transform;
			balloonm.GetComponent <exSpriteAnimation>().SetFrame("Score", GetMultipli(multipli));
			balloonm.parent = balloon;
			if(pauseGame){
				balloonm.GetComponent <exSprite>().color = new Color(0.27f, 0.23f, 0.15f, 1);
			}
			balloonScore.Add(balloonm.GetComponent <exSprite>());
		}
		
		// Moves balloons near the right edge back inside: 8.5 when a badge sits to the right,
		// otherwise 10.
		if(position.x > 8.5f && multipli > 0){
			balloon.position = new Vector3(8.5f, position.y, position.z);
		}else if(position.x > 10){
			balloon.position = new Vector3(10, position.y, position.z);
		}

		// The sound index is the multiplier step, so each further group in a pass plays the next
		// clip.
		secondAudioSource.PlayOneShot(scoreSound[multipli]);
		// The multiplier passed is one more than the step, so the first group counts once. A
		// 5-cell group as the second group scores CalculateScore(5, 2) = 15 * 2 = 30.
		mainScore += CalculateScore(score, multipli + 1);
		Menu.allScoreGameCenter += CalculateScore(score, multipli + 1);
		yield return new WaitForSeconds(2.0f);
		Destroy (balloon.gameObject);
	}
	
	/// <summary>
	/// Maps a group size to its frame in the "Score" animation: sizes 3 to 10 give frames 0 to 7,
	/// and any other size falls back to frame 0.
	/// </summary>
	public int ScoreToVector(int score){
		switch (score){
			case 3:
				return 0;
			case 4:
				return 1;
			case 5:
				return 2; 
			case 6:
				return 3;
			case 7:
				return 4;
			case 8:
				return 5;
			case 9:
				return 6;
			case 10:
				return 7;
		}
		return 0;
	}
	
	/// <summary>
	/// Maps multiplier steps 1 to 5 to the badge frames 8 to 12 that follow the size frames; any
	/// other step shows frame 8.
	/// </summary>
	public int GetMultipli(int multi){
		switch(multi){
			case 1:
				return 8;
			case 2:
				return 9; 
			case 3:
				return 10;
			case 4:
				return 11;
			case 5:
				return 12;
			default:
				return 8;
		}
	}
	
	/// <summary>
	/// Points per group size times the multiplier; for example, size 9 at multiplier 3 gives 120.
	/// Sizes outside 3 to 10 give 0.
	/// </summary>
	public int CalculateScore(int score, int multipli){
		switch (score){
			case 3:
				return 5 * multipli;
			case 4:
				return 10 * multipli;
			case 5:
				return 15 * multipli;
			case 6:
				return 20 * multipli;
			case 7:
				return 25 * multipli;
			case 8:
				return 30 * multipli;
			case 9:
				return 40 * multipli;
			case 10:
				return 50 * multipli;
		}
		return 0;
	}
	
	/// <summary>
	/// Counts the score text from oldScore to newScore. The timer rises by 0.07 every 0.04 s, about
	/// 15 steps over roughly 0.6 s, and the text then ends on mainScore, not on newScore.
	/// </summary>
	IEnumerator AdditionalScore(int oldScore, int newScore){
		additionalScoce = true;
		float locTimer = 0;
		while(locTimer < 1){
			scoreText.text = string.Empty + (int)Mathf.Lerp(oldScore, newScore, locTimer);
			locTimer+=0.07f;
			yield return new WaitForSeconds(0.04f);
		}
		scoreText.text = string.Empty + mainScore;
		additionalScoce = false;
	}
	
	public IEnumerator Create4Block(){
		for (var j = 0; j < countOtherBlock; j++) {
			// The parent is moved to the origin before its quarters are attached, so their offsets
			// become positions relative to it; moving it to its slot afterwards carries the
			// quarters along.
			instantBlock[j].transform.position = new Vector3(0, 0, 0);
			CreateLittleBlock(j, instantBlock[j], false, 0);
			instantBlock[j].transform.position = GetVectorPosition(j);
		}
		yield return null;
	}
	
	/// <summary>
	/// Resting places of the queue: slots 0 to 4 in a row under the field, slot 5 below the first
	/// of them, and 6 for the axe piece, which the number == 6 branches treat separately.
	/// </summary>
	public Vector3 GetVectorPosition(int i){
		switch(i){
			case 0:
				return new Vector3(0.9f, -12.92f, 0);
			case 1: 
				return new Vector3(3.215f, -12.92f, 0);
			case 2:
				return new Vector3(5.53f, -12.92f, 0);
			case 3:
				return new Vector3(7.845f, -12.92f, 0);
			case 4:
				return new Vector3(10.16f, -12.92f, 0);
			case 5:
				return new Vector3(0.82f, -15.75f, 0);	
			case 6:
				return new Vector3(4.6f, -16f, 0);	
			default:
				return new Vector3(0, 0, 0);
		}
	}
	
	/// <summary>
	/// Builds the four quarter tiles of slot j under the given parent at the ±0.5 offsets. With
	/// copy false it rolls random directions and colours and resets the undo entries; with copy
	/// true it copies colour and direction from slot donor.
	/// </summary>
	private void CreateLittleBlock(int j, GameObject parent, bool copy, int donor){
		Vector3 locPosition = new Vector3(0,0,0);
		for (int i = 0; i < 4; i++) {
			switch(i){
				case 0:
					locPosition = new Vector3(-0.5f, 0.5f, 0);
					break;
				case 1:
					locPosition = new Vector3(-0.5f, -0.5f, 0);
					break;
				case 2:
					locPosition = new Vector3(0.5f, 0.5f, 0);
					break;
				case 3:
					locPosition = new Vector3(0.5f, -0.5f, 0);
					break;
			}
			
			// A new BlockClass and object replace the slot entry, because the previous quarter
			// objects were handed over to the field or destroyed.
			newBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
			newBlock[i, j].BlockCreateObject(i + j * 4, cloneBlock, locPosition);
			
			int locDirect;
			int locColor;
			if(!copy){
				locDirect = Random.Range(1, 5);
				locColor = Random.Range(1, diffical + 1);
				
				newBlock[i, j].BlockSetDirection(locDirect);
				newBlock[i, j].BlockSetColor(locColor);
				
				newBlock[i, j].SetExSpriteOnBlock();
				SetTexture(locColor, newBlock[i, j].BlockGetObject(), locDirect);	
				
				// New undo entries start empty; SaveOldStep fills them before they are used.
				backNewBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
				backNewBlock[i, j].BlockSetDirection(0);
				backNewBlock[i, j].BlockSetColor(0);
			}else{
				newBlock[i, j].BlockSetDirection(newBlock[i, donor].BlockGetDirection());
				newBlock[i, j].BlockSetColor(newBlock[i, donor].BlockGetColor());
				
				newBlock[i, j].SetExSpriteOnBlock();
				SetTexture (newBlock[i, donor].BlockGetColor(), newBlock[i, j].BlockGetObject(), newBlock[i, donor].BlockGetDirection());
			}
			newBlock[i, j].BlockGetObject().transform.parent = parent.transform;
		}
	}
	
	/// <summary>
	/// Gives slot j's existing quarter objects new random directions and colours, reusing the
	/// objects.
	/// </summary>
	private void ReCreateLittleBlock(int j){
		int locDirect;
		int locColor;
			for (int i = 0; i < 4; i++) {
				locDirect = Random.Range(1, 5);
				locColor = Random.Range(1, diffical + 1);
				
				newBlock[i, j].BlockSetDirection(locDirect);
				newBlock[i, j].BlockSetColor(locColor);
				
				newBlock[i, j].SetExSpriteOnBlock();
				SetTexture(locColor, newBlock[i, j].BlockGetObject(), locDirect);
			}
	}
	
	/// <summary>
	/// Copies colour, direction and sprite from one slot to another while each slot keeps its own
	/// objects.
	/// </summary>
	private void CopyBlockToBlock(int toBlock, int fromBlock){
		for (int i = 0; i < 4; i++) {
			newBlock[i, toBlock].BlockSetDirection(newBlock[i, fromBlock].BlockGetDirection());
			newBlock[i, toBlock].BlockSetColor(newBlock[i, fromBlock].BlockGetColor());
			SetTexture(newBlock[i, fromBlock].BlockGetColor(), newBlock[i, toBlock].BlockGetObject(), newBlock[i, fromBlock].BlockGetDirection());
		}
	}
	
	private void MouseInput(){
		// Presses are ignored while a piece is already dragged or a menu is sliding.
		if(Input.GetMouseButtonDown(0) && !dragBlock && !moveMenu){
			ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			
			// Only colliders within 12 units of the camera are hit.
			if(Physics.Raycast(ray, out hit, 12f)){
				collisionTag = hit.transform.tag;
				// A piece can be taken only while not paused, no other piece is settling, and no
				// queue slide is running (turnedBlocks == 0).
				if(collisionTag == "InstBlock" && !pauseGame && !dontPush && turnedBlocks == 0){
					dragBlock = true;
					dontPush = true;
	        		secondAudioSource.PlayOneShot(soundDrag);
					// The slot index is read from the hit object's name, so these objects must be
					// named by their slot number.
					int number = int.Parse(hit.transform.name);
					StartCoroutine(MoveDragBlock(hit.transform, number));
	    			StartCoroutine(AlphaDontReplace(hit.transform, number));
				}else if(collisionTag == "Bomb" && !pauseGame && !dontPush && turnedBlocks == 0){
					if(Menu.axeCounter > 0){
						dragBlock = true;
						dontPush = true;
		        		secondAudioSource.PlayOneShot(soundDrag);
						int number = int.Parse(hit.transform.name);
						StartCoroutine(MoveDragBlock(hit.transform, number));
						hit.transform.GetChild(0).GetComponent <exSpriteAnimation>().Play("Axe");
					}else{
						GAAndroid.sendEvent("play_page_buttons", "press_button", "shop");
						GAAndroid.sendView("store_page");
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						parameters.Add("press_button", "shop");
                    	FlurryAndroid.logEvent("play_page_buttons", parameters);
						
						ColorizeBackground(true);
						StartCoroutine(MoveMenu(2, true, 0));
						pauseGame = true;
						openShop = true;
					}
				}
			}
		}else if(Input.GetMouseButtonUp(0) && dragBlock){
			// Releasing ends the MoveDragBlock loop, which then tries the drop.
			dragBlock = false;
		}
	}
	
	/// <summary>
	/// Moves the picked piece with the pointer every 0.02 s until release, then places it, or
	/// slides it back to its slot if the drop fails. The axe turns the target marker red; other
	/// pieces use white.
	/// </summary>
	public IEnumerator MoveDragBlock(Transform block, int number){
		if(number == 6){
			thisPlace.GetComponent <exSprite>().color = new Color(1, 0, 0, 1);
		}else{
			thisPlace.GetComponent <exSprite>().color = Color.white;
		}
		
		while (dragBlock == true)
		{
			Vector3 screenMousePosWithDepth = new Vector3 (Input.mousePosition.x, Input.mousePosition.y,mainCamera.WorldToScreenPoint(block.position).z);
			Vector3 aimPoint = mainCamera.ScreenToWorldPoint (screenMousePosWithDepth);
			// The piece is held 1.3 units above the pointer so it stays visible under a finger.
			CorrectPosition(block, aimPoint.x, aimPoint.y + 1.3f, number);
			yield return new WaitForSeconds(0.02f);
		}
		thisPlace.position = new Vector3(100, 0, 0);
		if(AddInstantBlockToArray(block, number)){
        	secondAudioSource.PlayOneShot(soundDrop);
		}else{
			if(number == 6){
				block.GetChild(0).GetComponent <exSpriteAnimation>().Stop();
				block.GetChild(0).GetComponent <exSpriteAnimation>().SetFrame("Axe", 9);
			}
			StartCoroutine(SlowPositing(number, block));
		}
	}
	
	/// <summary>
	/// Places a released piece and returns true when the drop took effect. The piece's centre is
	/// snapped to a cell corner, and xPos, yPos name the top-left of the 2 × 2 area it covers. A
	/// queue piece needs all four cells empty, the axe needs at least one filled cell, and a queue
	/// piece over the trash is discarded.
	/// </summary>
	public bool AddInstantBlockToArray(Transform locBlock, int number){
		// Example: a centre at (3.7, -2.2) snaps to (3.5, -2.5), giving xPos 3 and yPos 2, so the
		// piece covers rows 2–3, columns 3–4.
		locBlock.position = new Vector3((int)locBlock.position.x + 0.5f, (int)locBlock.position.y - 0.5f, 0);
		int xPos = (int)locBlock.position.x;
		int yPos = Mathf.Abs((int)locBlock.position.y);
		
		// xPos and yPos stop at 10 so that xPos + 1 and yPos + 1 stay inside the 12 × 12 grid.
		if(xPos > -1 && xPos < 11 && yPos > -1 && yPos < 11){
			if(number < 6){
				if(block[yPos, xPos].BlockGetColor() == 0 && block[yPos+1, xPos].BlockGetColor() == 0 && 
				block[yPos, xPos+1].BlockGetColor() == 0 && block[yPos+1, xPos+1].BlockGetColor() == 0){
					// The snapshot is taken before any cell changes, so undo returns to the field
					// and queue as they were before this drop.
					SaveOldStep();
					if(newBlock[0, number] != null){
						// Quarter 0 goes to the top-left cell, 1 to the bottom-left, 2 to the
						// top-right and 3 to the bottom-right, each with its data and its visible
						// object.
						block[yPos, xPos].BlockSetDirection(newBlock[0, number].BlockGetDirection());
						block[yPos, xPos].BlockSetColor(newBlock[0, number].BlockGetColor());
						block[yPos, xPos].BlockSetObjectFull(newBlock[0, number].BlockGetObject(), new Vector3(xPos, -yPos, 0), parent);
						newBlock[0, number].GetExSpriteOnBlock().color = Color.white;
						newBlock[0, number].BlockSetObject(null);
					}
					if(newBlock[2, number] != null){
						block[yPos+1, xPos].BlockSetDirection(newBlock[1, number].BlockGetDirection());
						block[yPos+1, xPos].BlockSetColor(newBlock[1, number].BlockGetColor());
						block[yPos, xPos+1].BlockSetObjectFull(newBlock[2, number].BlockGetObject(), new Vector3(xPos+1, -yPos, 0), parent);
						newBlock[2, number].GetExSpriteOnBlock().color = Color.white;
						newBlock[2, number].BlockSetObject(null);
					}
					if(newBlock[1, number] != null){
						block[yPos, xPos+1].BlockSetDirection(newBlock[2, number].BlockGetDirection());
						block[yPos, xPos+1].BlockSetColor(newBlock[2, number].BlockGetColor());
						block[yPos+1, xPos].BlockSetObjectFull(newBlock[1, number].BlockGetObject(), new Vector3(xPos, -yPos-1, 0), parent);
						newBlock[1, number].GetExSpriteOnBlock().color = Color.white;
						newBlock[1, number].BlockSetObject(null);
					}
					if(newBlock[3, number] != null){
						block[yPos+1, xPos+1].BlockSetDirection(newBlock[3, number].BlockGetDirection());
						block[yPos+1, xPos+1].BlockSetColor(newBlock[3, number].BlockGetColor());
						block[yPos+1, xPos+1].BlockSetObjectFull(newBlock[3, number].BlockGetObject(), new Vector3(xPos+1, -yPos-1, 0), parent);
						newBlock[3, number].GetExSpriteOnBlock().color = Color.white;
						newBlock[3, number].BlockSetObject(null);
					}
					
					// Starts a fresh multiplier chain and remembers the score before the placement
					// scan.
					multipliScore = 0;
					oldScore = mainScore;
					StartCoroutine(TurnBlocks(1));
					locBlock.position = new Vector3(0, 0, 0);
					// The emptied slot is first refilled with a copy of slot 5, and
					// AnimationMoveBlock then shifts the queue into it.
					CreateLittleBlock(number, locBlock.gameObject, true, 5);
					StartCoroutine(AnimationMoveBlock(number));
					stepBack = true;
					btnBackStep.SetFrame("AllButton", 18);
					btnBackStep.GetComponent <Button>().enabled = true;
					
                    return true;
				}
			}else{
				// Axe drop: the animation stops on frame 9 whether or not anything is hit.
				multipliScore = 0;
				locBlock.GetChild(0).GetComponent <exSpriteAnimation>().Stop();
				locBlock.GetChild(0).GetComponent <exSpriteAnimation>().SetFrame("Axe", 9);
				
				if(block[yPos, xPos].BlockGetColor() != 0 || block[yPos+1, xPos].BlockGetColor() != 0 || 
				block[yPos, xPos+1].BlockGetColor() != 0 || block[yPos+1, xPos+1].BlockGetColor() != 0){
					
					if(block[yPos, xPos].BlockGetColor() > 0 ){
						ClearBlock(yPos, xPos);
					}
					if(block[yPos, xPos+1].BlockGetColor() > 0 ){
						ClearBlock(yPos, xPos+1);
					}
					if(block[yPos+1, xPos].BlockGetColor() > 0 ){
						ClearBlock(yPos+1, xPos);
					}
					if(block[yPos+1, xPos+1].BlockGetColor() > 0 ){
						ClearBlock(yPos+1, xPos+1);
					}
					// The rescan starts after Bomb's 0.6 s delay, while the crack animations run.
					StartCoroutine(Bomb());
					locBlock.position = GetVectorPosition(number);
					// Axe use cannot be undone, so the pending undo is dropped.
					if(stepBack){
						btnBackStep.SetFrame("AllButton", 20);
						btnBackStep.GetComponent <Button>().enabled = false;
						stepBack = false;
					}
					if(Menu.axeCounter > 0){
						Menu.axeCounter--;
					}
					axeCounterShop.text = axeCounterGame.text = string.Empty + Menu.axeCounter;

					GAAndroid.sendEvent("play_page_buttons", "press_button", "use_axes");
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("press_button", "use_axes");
                    FlurryAndroid.logEvent("play_page_buttons", parameters);
					
					return true;
				}else{
					dontPush = false;
					return false;
				}
			}
		}else if(xPos > 9 && xPos < 11 && yPos > 14 && yPos < 16 && trashCounter < 3 && number != 6){
				ClearNewBlock(0, number);
				ClearNewBlock(1, number);
				ClearNewBlock(2, number);
				ClearNewBlock(3, number);
				locBlock.position = new Vector3(0, 0, 0);
				CreateLittleBlock(number, locBlock.gameObject, true, 5);
				StartCoroutine(AnimationMoveBlock(number));
				trashCounter++;
				trashTransform.GetComponent <exSpriteAnimation>().SetFrame("Trash", trashCounter);
				if(stepBack){
					btnBackStep.SetFrame("AllButton", 20);
					btnBackStep.GetComponent <Button>().enabled = false;
					stepBack = false;
				}
				
				GAAndroid.sendEvent("play_page_buttons", "press_button", "use_basket");
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("press_button", "use_basket");
                FlurryAndroid.logEvent("play_page_buttons", parameters);
				
				dontPush = false;
                return true;
			}
		return false;
	}
	
	/// <summary>
	/// While dragging, eases the piece halfway toward its target each call. Over the field the
	/// target is the snapped cell centre, and the marker shows it; over the trash area a queue
	/// piece is pulled to the trash spot; elsewhere it follows the pointer and the marker is
	/// hidden.
	/// </summary>
	private void CorrectPosition(Transform locBlock, float x, float z, int number){
		if(x > 0.0f && x < 11.0f && z < 0.0f && z > -11.0f){
			locBlock.position = Vector3.Lerp(locBlock.position, new Vector3((int)x + 0.5f, (int)z - 0.5f, -1), 0.5f);
			thisPlace.position = new Vector3((int)x + 0.5f, (int)z - 0.5f, -0.9f);
		}else if(x > 9.23f && x < 11.23f && z < -14 && z > -16.9f && number != 6){
			locBlock.position = Vector3.Lerp(locBlock.position, new Vector3(10.23f, -15.69f, -1), 0.5f);
		}else{
			locBlock.position = Vector3.Lerp(locBlock.position, new Vector3(x, z, -1), 0.5f);
			thisPlace.position = new Vector3(100, 0, 0);
		}
	}
	
	/// <summary>
	/// Dims the dragged piece to 0.5 over a blocked 2 × 2 spot and over the trash, and brings it
	/// back to 1 when the spot is free. Alpha is compared exactly, so only the two values set by
	/// SetInstantBlockAlpha can match.
	/// </summary>
	private IEnumerator AlphaDontReplace(Transform locBlock, int number){
		while(dragBlock){
			int xPos = (int)locBlock.position.x;
			int yPos = Mathf.Abs((int)locBlock.position.y);
			if(xPos > -1 && xPos < 11 && yPos > -1 && yPos < 11){
				if(newBlock[0, number].GetExSpriteOnBlock().color.a == 1){
					if(block[yPos, xPos].BlockGetColor() != 0  || block[yPos+1, xPos].BlockGetColor() != 0 || 
					block[yPos, xPos+1].BlockGetColor() != 0 || block[yPos+1, xPos+1].BlockGetColor() != 0){
						SetInstantBlockAlpha(number, 0.5f);
					}
				}else 
					if(newBlock[0, number].GetExSpriteOnBlock().color.a == 0.5f && block[yPos, xPos].BlockGetColor() == 0 && 
					block[yPos+1, xPos].BlockGetColor() == 0 && block[yPos, xPos+1].BlockGetColor() == 0 &&
					block[yPos+1, xPos+1].BlockGetColor() == 0){
						SetInstantBlockAlpha(number, 1.0f);
					}
			}else if(xPos == 10 && yPos == 15){
				SetInstantBlockAlpha(number, 0.5f);
			}else if(newBlock[0, number].GetExSpriteOnBlock().color.a == 0.5f){
				SetInstantBlockAlpha(number, 1.0f);
			}
		yield return new WaitForSeconds(0.06f);
		}
		SetInstantBlockAlpha(number, 1.0f);
	}
	
	/// <summary>
	/// Sets one alpha on all four quarters of a slot. The target marker is hidden while the piece
	/// is dimmed and shown with the same alpha otherwise.
	/// </summary>
	private void SetInstantBlockAlpha(int number, float alpha){
		if(newBlock[0, number] != null) 
			newBlock[0, number].GetExSpriteOnBlock().color = new Color(1, 1, 1, alpha);
		if(newBlock[1, number] != null) 
			newBlock[1, number].GetExSpriteOnBlock().color = new Color(1, 1, 1, alpha);
		if(newBlock[2, number] != null) 
			newBlock[2, number].GetExSpriteOnBlock().color = new Color(1, 1, 1, alpha);
		if(newBlock[3, number] != null) 
			newBlock[3, number].GetExSpriteOnBlock().color = new Color(1, 1, 1, alpha);
		
		if(alpha < 1){
			thisPlace.GetComponent <exSprite>().color = new Color(1, 1, 1, 0);
		}else{
			thisPlace.GetComponent <exSprite>().color = new Color(1, 1, 1, alpha);
		}
	}
	
	/// <summary>
	/// Empties the cell's data at once; CrackBlock removes its object over the next second.
	/// </summary>
	private void ClearBlock(int yPos, int xPos){
		block[yPos, xPos].BlockSetColor(0);
		block[yPos, xPos].BlockSetDirection(0);
		StartCoroutine(CrackBlock(xPos, yPos));
	}
	
	/// <summary>
	/// Empties a queue quarter and destroys its object; CreateLittleBlock then replaces the entry.
	/// </summary>
	private void ClearNewBlock(int x, int y){
		newBlock[x, y].BlockSetColor(0);
		newBlock[x, y].BlockSetDirection(0);
		Destroy(newBlock[x, y].BlockGetObject());
	}
	
	/// <summary>
	/// Advances the queue after slot number was used. Slots number down to 1 copy from the slot
	/// before and slide in from its place, slot 0 takes slot 5's piece, and slot 5 gets a new
	/// random piece rising from below. Copies go from the highest slot down, so each reads its
	/// source before that source is overwritten. Example: number 2 gives 2←1, 1←0, 0←5, then a new
	/// 5.
	/// </summary>
	private IEnumerator AnimationMoveBlock(int number){
		int locNumber = number;
		while(locNumber > 0){
			instantBlock[locNumber].transform.position = GetVectorPosition(locNumber - 1);
			StartCoroutine(TurnBlockToPosition(instantBlock[locNumber].transform, GetVectorPosition(locNumber)));
			CopyBlockToBlock(locNumber, locNumber - 1);
			locNumber--;
		}
		instantBlock[0].transform.position = new Vector3(0.82f, -15.75f, 0);
		StartCoroutine(TurnBlockToPosition(instantBlock[0].transform, GetVectorPosition(0)));
		CopyBlockToBlock(0, 5);
		
		instantBlock[5].transform.position = new Vector3(0.82f, -18.165f, 0);
		StartCoroutine(TurnBlockToPosition(instantBlock[5].transform, GetVectorPosition(5)));
		ReCreateLittleBlock(5);
		while(turnedBlocks != 0)
			yield return new WaitForSeconds(0.1f);
		// Input is allowed again only after every slide has finished.
		dontPush = false;
	}
	
	/// <summary>
	/// Eases a transform 20% of the way to its target every 0.02 s. Unity's Vector3 inequality
	/// allows a small tolerance, so the loop ends. turnedBlocks counts running slides, and
	/// MouseInput and AnimationMoveBlock wait for it to reach zero.
	/// </summary>
	private IEnumerator TurnBlockToPosition(Transform block, Vector3 endPosition){
		turnedBlocks++;
		while(block.position != endPosition){
			block.position = Vector3.Lerp(block.position, endPosition, 0.2f);
			yield return new WaitForSeconds(0.02f);
		}
		turnedBlocks--;
	}
	
	/// <summary>
	/// Pulls the cell's object forward, attaches a crack overlay, plays fade and scale tweens for 1
	/// s and then destroys it. It reads the object before its first yield, so a cell already
	/// emptied by ClearBlock still yields its object.
	/// </summary>
	private IEnumerator CrackBlock(int xPos, int yPos){
		Transform locBlock = block[yPos, xPos].BlockGetObject().transform;
		locBlock.Translate(0, 0, -1, Space.Self);
		Transform locCrack = Instantiate(crackBlock, locBlock.position, Quaternion.identity) as Transform;
		locCrack.parent = locBlock;

		locBlock.GetComponent <ExTweenAlpha>().duration = 1.0f;
		locBlock.GetComponent <ExTweenAlpha>().Play();
		locBlock.GetComponent <ExTweenScale>().Play();
		yield return new WaitForSeconds(1.0f);
		Destroy(locBlock.gameObject);
	}

	/// <summary>
	/// Ends the game when no empty 2 × 2 area is left. It waits while paused, so the end screen
	/// cannot appear over the pause menu, and then waits for the score animation before showing the
	/// result.
	/// </summary>
	private IEnumerator Find4Free(){//запускать в корутине
		while(pauseGame){
			yield return new WaitForSeconds(0.2f);
		}
		int counter = 0;
		// Row and column stop one short of the edge, so i + 1 and j + 1 stay in the grid; counter
		// becomes nonzero as soon as any free 2 × 2 area exists.
		for (int i = 0; i < widthField - 1; i++) {
			for (int j = 0; j < heightField - 1; j++) {
				if (block[i, j].BlockGetColor() == 0 && block[i + 1, j].BlockGetColor() == 0 && 
				block[i, j + 1].BlockGetColor() == 0 && block[i + 1, j + 1].BlockGetColor() == 0) {
					counter++;
					break;
				}
			}
		}
		if (counter == 0) {
			endGame = true;
			backField.position = new Vector3(5.73f, -6.925f, -5);
			while(additionalScoce){
				yield return new WaitForSeconds(0.1f);
			}
			StartCoroutine(NoFreeSpace());
		}
		yield return null;
	}
	
	/// <summary>
	/// Shows the end-of-game screen. The result turns red if it beats the stored best, which is
	/// checked before MoveMenu raises Menu.bestScore, then a screenshot is taken, new-game state is
	/// saved, and a no-space banner shows for 2.5 s before the result menu slides in.
	/// </summary>
	public IEnumerator NoFreeSpace(){
		if(Menu.bestScore < mainScore){
			resultScore.botColor = new Color(1, 0, 0, 1);
			resultScore.topColor = new Color(1, 0, 0, 1);
		}
		resultScore.text = string.Empty + mainScore;
		bestScore.text = string.Empty + Menu.bestScore;
		bestScore2.text = string.Empty + Menu.bestScore;
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot(screenshotFilename);
		EditTXTFile(2);
		yield return new WaitForSeconds(0.02f);
		blockNoFreeSpace.position = new Vector3(5.53f, -5.66f, -2);
		blockNoFreeSpace.GetComponent <ExTweenAlpha>().Play();
		yield return new WaitForSeconds(2.5f);
		blockNoFreeSpace.position = new Vector3(55.6f, 1.8f, -5.5f);
		if(Menu.bestScore < mainScore){
			bestScore2.transform.position = new Vector3(100, 0, 0);
		}else{
			ExTweenPositionMenu[1].GetComponent <exSpriteAnimation>().SetFrame("Windows", 0);
		}
		ColorizeBackground(true);
		
		GAAndroid.sendView("game_over");
		
		StartCoroutine(MoveMenu(1, true, 0));
	}
	
	/// <summary>
	/// Slides a rejected piece back to its slot, 60% of the remaining distance every 0.02 s, and
	/// then allows pickups again.
	/// </summary>
	public IEnumerator SlowPositing(int i, Transform locBlock){
		while(locBlock.position != GetVectorPosition(i)){
			locBlock.position = Vector3.Lerp(locBlock.position, GetVectorPosition(i), 0.6f);
			yield return new WaitForSeconds(0.02f);
		}
		dontPush = false;
	}
	
	/// <summary>
	/// Records a new best score, notifies the score events on platform 3 when enabled, and saves
	/// the board through EditTXTFile(4).
	/// </summary>
	void OnApplicationQuit(){
		if(Menu.bestScore < mainScore){
			Menu.bestScore = mainScore;
			if(MenuButtonListener.gameCenterOn && SaveLoad.currentPlatform == 3){
				updateAllScore();
				updateTopScore();
			}
		}
		EditTXTFile(4);
	}
	
	/// <summary>
	/// Same steps as OnApplicationQuit, so the board is also saved whenever the app is paused.
	/// </summary>
	void OnApplicationPause(){
		if(Menu.bestScore < mainScore){
			Menu.bestScore = mainScore;
			if(MenuButtonListener.gameCenterOn && SaveLoad.currentPlatform == 3){
				updateAllScore();
				updateTopScore();
			}
		}
		EditTXTFile(4);
	}
	
	/// <summary>
	/// Action 2 resets to new-game state and saves, 3 loads and rebuilds the board, and 4 writes
	/// the current queue and field into SaveLoad.stroka and saves.
	/// </summary>
	private void EditTXTFile(int action){
		switch(action){
			case 2: //new
				Menu.continueGame = false;
				trashCounter = 0;
				SaveLoad.BinarySave();
			break;
		case 3: //load
			SaveLoad.BinaryLoad();
			StartCoroutine(LoadLevel());
			break;
		case 4:
			string locString;
			// Saved entries start at index 31: 6 slots × 4 quarters take 31–54, then 144 field
			// cells take 55–198. Each entry is "direction;colour", such as "3;5".
			int counter = 31;
			for(int j = 0; j < countOtherBlock; j++){
				for(int i = 0; i < 4; i++){
						locString = string.Empty;
						locString+=newBlock[i, j].BlockGetDirection() + ";";
						locString+=newBlock[i, j].BlockGetColor();
						SaveLoad.stroka[counter] = locString;
						counter++;
				}
			}
			for(int i = 0; i < widthField; i++){
				for(int j = 0; j < heightField; j++){
					locString = string.Empty;
					// Empty cells are stored as an empty string, which LoadLevel reads back as an
					// empty cell.
					if(block[i, j].BlockGetDirection() != 0){
						locString+=block[i, j].BlockGetDirection() + ";";
						locString+=block[i, j].BlockGetColor();
					}
					SaveLoad.stroka[counter] = locString;
					counter++;
				}
			}
			SaveLoad.BinarySave();
			
			break;
		}
	}
	
	/// <summary>
	/// Rebuilds the queue and both grids from the strings EditTXTFile(4) wrote, in the same order
	/// from index 31. Undo entries start empty, since no snapshot is saved.
	/// </summary>
	public IEnumerator LoadLevel(){
		Vector3 locPosition = new Vector3(0,0,0);
		int counter = 31;
		string locString;
		int locDirection;
		int locColor;
		for (var j = 0; j < countOtherBlock; j++) { 
			instantBlock[j].transform.position = new Vector3(0, 0, 0);
			for (int i = 0; i < 4; i++) {
				locString = SaveLoad.stroka[counter];
		    	// Direction and colour are read as single characters at positions 0 and 2, so each
		    	// must be one digit.
		    	locDirection = int.Parse(locString.Substring(0, 1));
				locColor = int.Parse(locString.Substring(2, 1));
				switch(i){
					case 0:
						locPosition = new Vector3(-0.5f, 0.5f, 0);
						break;
					case 1:
						locPosition = new Vector3(-0.5f, -0.5f, 0);
						break;
					case 2:
						locPosition = new Vector3(0.5f, 0.5f, 0);
						break;
					case 3:
						locPosition = new Vector3(0.5f, -0.5f, 0);
						break;
				}
				newBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
				newBlock[i, j].BlockCreateObject(i + j * 4, cloneBlock, locPosition);
				newBlock[i, j].BlockSetDirection(locDirection);
				newBlock[i, j].BlockSetColor(locColor);
				
				SetTexture(locColor, newBlock[i, j].BlockGetObject(), locDirection);
				newBlock[i, j].BlockGetObject().transform.parent = instantBlock[j].transform;
				counter++;
				
				//BACKSTEP
				backNewBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
				backNewBlock[i, j].BlockSetDirection(0);
				backNewBlock[i, j].BlockSetColor(0);
			}
			instantBlock[j].transform.position = GetVectorPosition(j);
		}
		
		block = new BlockClass[widthField, heightField];
		backBlock = new BlockClass[widthField, heightField];
		for (int i = 0; i < widthField; i++) {
			for (int j = 0; j < heightField; j++) {
				locString = SaveLoad.stroka[counter];
				if(locString.Trim() == string.Empty){
					block[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
					block[i, j].BlockCreateObject(i * widthField + j, null, new Vector3(j, -i, 0));
					block[i, j].BlockSetDirection(0);
					block[i, j].BlockSetColor(0);
					
					//BACK
					backBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
					backBlock[i, j].BlockCreateObject(i * widthField + j, null, new Vector3(j, -i, 0));
					backBlock[i, j].BlockSetDirection(0);
					backBlock[i, j].BlockSetColor(0);
				}else{
					locDirection = int.Parse(locString.Substring(0, 1));
					locColor = int.Parse(locString.Substring(2, 1));
					block[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
					block[i, j].BlockCreateObject(i * widthField + j, cloneBlock, new Vector3(j, -i, 0));
					block[i, j].BlockSetDirection(locDirection);
					block[i, j].BlockSetColor(locColor);
					
					SetTexture(locColor, block[i, j].BlockGetObject(), locDirection);
					block[i, j].BlockGetObject().transform.parent = parent;
					
					//BACK
					backBlock[i, j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
					backBlock[i, j].BlockCreateObject(i * widthField + j, null, new Vector3(j, -i, 0));
					backBlock[i, j].BlockSetDirection(0);
					backBlock[i, j].BlockSetColor(0);
				}
				counter++;
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Dims the field, the queue, the balloons, the score and the axe counter to one dark colour
	/// while a menu covers the game, and restores them to white afterwards; the ExTweenColor
	/// objects play the matching direction.
	/// </summary>
	private void ColorizeBackground(bool colorize){
		foreach(ExTweenColor script in ColorizeObject){
			script.Play (colorize);
		}
		
		if(colorize){
			//Change color to Game
			foreach(BlockClass locBlock in block){
				if(locBlock.BlockGetObject() != null){
					locBlock.GetExSpriteOnBlock().color = new Color(0.27f, 0.23f, 0.15f, 1);
				}
			}
			foreach(BlockClass locBlock in newBlock){
			locBlock.GetExSpriteOnBlock().color = new Color(0.27f, 0.23f, 0.15f, 1);
			}
			foreach(exSprite balloon in balloonScore){
				balloon.color = new Color(0.27f, 0.23f, 0.15f, 1);
			}
			
			scoreText.botColor = new Color(0.27f, 0.23f, 0.15f, 1);
			scoreText.topColor = new Color(0.27f, 0.23f, 0.15f, 1);
			axeCounterGame.topColor = new Color(0.27f, 0.23f, 0.15f, 1);
			axeCounterGame.botColor = new Color(0.27f, 0.23f, 0.15f, 1);
		}else{
			//Change color to non-Game
			foreach(BlockClass locBlock in block){
				if(locBlock.BlockGetObject()){
					locBlock.GetExSpriteOnBlock().color = Color.white;
				}
			}
			foreach(BlockClass locBlock in newBlock){
				locBlock.GetExSpriteOnBlock().color = Color.white;
			}
			foreach(exSprite balloon in balloonScore){
				balloon.color = Color.white;
			}
			scoreText.botColor = Color.white;
			scoreText.topColor = Color.white;
			axeCounterGame.topColor = Color.white;
			axeCounterGame.botColor = Color.white;
		}
	}
	
	public void ButtonMesendger(int number){
        secondAudioSource.PlayOneShot(clickButton);
		switch(number){
			case 1: //Показать меню паузы
				pauseGame = true;
		        // The pause menu shows whichever is higher, the stored best or the current score.
		        if (Menu.bestScore > mainScore)
		        {
					bestScore.text = string.Empty + Menu.bestScore;
		            bestScore2.text = string.Empty + Menu.bestScore;
		        }
		        else
		        {
					bestScore.text = string.Empty + mainScore;
					bestScore2.text = string.Empty + mainScore;
		        }
				StartCoroutine(MoveMenu(0, true, 0));
				ColorizeBackground(true);
				break;
			case 2: //Музыка
                GameObject.Find("SoundManager").GetComponent<SoundManager>().SendMessage("SwitchSound");
				break;
			// Saves the board with continueGame set, so the menu can resume it.
			case 3: //Resume, выход в меню
				StartCoroutine(MoveMenu(0, false, 1));
				Menu.continueGame = true;
				EditTXTFile(4);
				break;
			case 4: //Resume в игру
				ColorizeBackground(false);
				StartCoroutine(MoveMenu(0, false, 0));
				pauseGame = false;
				break;
			case 5: //New Game в самой, игре
				StartCoroutine(MoveMenu(0, false, 2));
				Menu.continueGame = false;
				trashCounter = 0;
				pauseGame = false;
				EditTXTFile(2);
				break;
			case 6: //HowToPlay в игре
				Menu.resumeFromHelp = 2;
				StartCoroutine(MoveMenu(0, false, 3));
				Menu.continueGame = true;
				EditTXTFile(4);
				break;
			case 7: //New Game после зполнения поля
				StartCoroutine(MoveMenu(1, false, 2));
				Menu.continueGame = false;
				trashCounter = 0;
				pauseGame = false;
				EditTXTFile(2);
				break;
			case 8: //Выход в меню после заполнения поля
				StartCoroutine(MoveMenu(1, false, 1));
				EditTXTFile(2);
				
				break;
			case 9: //BackupStep
				// Undo restores the snapshot, counts the score text down to the saved value, and
				// disables the button until the next placement.
				if(stepBack){
					btnBackStep.SetFrame("AllButton", 20);
					btnBackStep.GetComponent <Button>().enabled = false;
					StartCoroutine(StepForBack());
					StartCoroutine(AdditionalScore(mainScore, backScore));
					mainScore = backScore;
				}
				break;
			case 10: //Открыть магазин
				openShop = true;
				ColorizeBackground(true);
				StartCoroutine(MoveMenu(2, true, 0));
				break;
			case 11://Закрыть магазин
				openShop = false;
				ColorizeBackground(false);
				StartCoroutine(MoveMenu(2, false, 0));
				pauseGame = false;
				break;
			
		}
	}
	
	/// <summary>
	/// Slides a menu in (direction true) or out, then, for loading 1, 2 or 3, fades in the cover
	/// for 1 s and loads the Menu, Game or HowTo scene. moveMenu stays true for the whole run, and
	/// backField is parked off screen when a menu slides out.
	/// </summary>
	public IEnumerator MoveMenu(int menu, bool direction, int loading){
		moveMenu = true;
		backField.position = new Vector3(5.73f, -6.925f, -9);
		// The best score is raised here, so every menu opening or closing records a higher current
		// score.
		if(Menu.bestScore < mainScore){
			Menu.bestScore = mainScore;
		}
		ExTweenPositionMenu[menu].Play(direction);
		// Opening the shop also slides menus 0 and 3 out; menu 0 moves 3 in the same direction.
		if(menu == 2 && direction){
			ExTweenPositionMenu[0].Play(!direction);
			ExTweenPositionMenu[3].Play(!direction);
		}else if(menu == 0){
			ExTweenPositionMenu[3].Play(direction);
		}
		if(loading != 0){
			tweenAlphaBackground.transform.position = new Vector3(5.53f, -6.925f, -9);
			tweenAlphaBackground.Play(false);
			yield return new WaitForSeconds(1.0f);
		}
		switch(loading){
			case 1:
				Application.LoadLevel("Menu");
				break;
			case 2:
				Application.LoadLevel("Game");
				break;
			case 3:
				Application.LoadLevel("HowTo");
				break;
		}
		
		yield return new WaitForSeconds(1.0f);
		moveMenu = false;
		if(!direction){
			backField.position = new Vector3(55.53f, 2, -5);
		}else{
			backField.position = new Vector3(5.73f, -6.925f, -5);
		}
	}
	
	
	/// <summary>
	/// Copies colour and direction of every queue quarter and field cell, and the score, into the
	/// undo buffers; the objects are not copied.
	/// </summary>
	private void SaveOldStep(){
		backScore = mainScore;
		for (int j = 0; j < countOtherBlock; j++) {
			for (int i = 0; i < 4; i++) {
				backNewBlock[i, j].BlockSetDirection(newBlock[i,j].BlockGetDirection());
				backNewBlock[i, j].BlockSetColor(newBlock[i,j].BlockGetColor());
			}
		}
		for (int i = 0; i < widthField; i++) {
			for (int j = 0; j < heightField; j++) {
				backBlock[i, j].BlockSetDirection(block[i,j].BlockGetDirection());
				backBlock[i, j].BlockSetColor(block[i,j].BlockGetColor());
			}
		}
	}
	
	/// <summary>
	/// Restores the queue data and sprites, then, for each field cell that differs from the
	/// snapshot, fades out and destroys the current object and fades in a new one built from the
	/// saved data. Cells that match are left untouched.
	/// </summary>
	private IEnumerator StepForBack(){	
		
		for(int j = 0; j < countOtherBlock; j++){
			for (int i = 0; i < 4; i++) {
				newBlock[i, j].BlockSetDirection(backNewBlock[i, j].BlockGetDirection());
				newBlock[i, j].BlockSetColor(backNewBlock[i, j].BlockGetColor());
				SetTexture(newBlock[i, j].BlockGetColor(), newBlock[i, j].BlockGetObject(), newBlock[i, j].BlockGetDirection());
			}
		}
		
		for (int i = 0; i < widthField; i++) {
			for (int j = 0; j < heightField; j++) {
				if(backBlock[i, j].BlockGetDirection() != block[i, j].BlockGetDirection() || 
				backBlock[i, j].BlockGetColor() != block[i, j].BlockGetColor()){
					if(block[i, j].BlockGetColor() != 0){
						block[i, j].BlockGetObject().GetComponent <ExTweenAlpha>().from = 1;
						block[i, j].BlockGetObject().GetComponent <ExTweenAlpha>().to = 0;
						block[i, j].BlockGetObject().GetComponent <ExTweenAlpha>().Play();
	        			StartCoroutine(BlockAlhpaOut(block[i, j].BlockGetObject()));
				
					}
					block[i, j].BlockSetDirection(backBlock[i, j].BlockGetDirection());
					block[i, j].BlockSetColor(backBlock[i, j].BlockGetColor());
					
					// A new object is created only when the restored cell holds a tile; cells that
					// were empty before the drop stay without a visible object.
					if(block[i, j].BlockGetColor() != 0){
						block[i, j].BlockCreateObject(i * widthField + j, cloneBlock, new Vector3(j, -i, 0));
						block[i, j].BlockGetObject().transform.parent = parent;
						
						SetTexture(block[i, j].BlockGetColor(), block[i, j].BlockGetObject(), block[i, j].BlockGetDirection());
						block[i, j].BlockGetObject().GetComponent<ExTweenAlpha>().from = 0;
						block[i, j].BlockGetObject().GetComponent<ExTweenAlpha>().to = 1;
						block[i, j].BlockGetObject().GetComponent<ExTweenAlpha>().Play();
					}
				}
			}
		}
		stepBack = false;
		yield break;
	}
	
	/// <summary>
	/// Waits 0.6 s after an axe hit before rescanning the field.
	/// </summary>
	private IEnumerator Bomb(){
		yield return new WaitForSeconds(0.6f);
		StartCoroutine(TurnBlocks(0));
	}

	/// <summary>
	/// Destroys an object 0.4 s after StepForBack starts its fade-out.
	/// </summary>
	private IEnumerator BlockAlhpaOut(GameObject locTransform){
		yield return new WaitForSeconds(0.4f);
		Destroy(locTransform);
	}
}
