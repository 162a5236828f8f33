using UnityEngine;
using System.Collections;

/// <summary>
/// HowTo script.
/// <para>Display all addition window on the stage.</para>
/// </summary>
public class HowTo : MonoBehaviour {

	//------------------------------------
	
	//Field of blocks
	private int widthField = 12;

	private int heightField = 12;

	/// <summary>
	/// The drag block. true - if blocks drags by user, else - false
	/// </summary>
	private bool dragBlock = false;

	/// <summary>
	/// The next step. true - if after some action we must continue, else - false;
	/// </summary>
	public bool nextStep = false;

	/// <summary>
	/// My main camera.
	/// </summary>
	private Camera mainCamera;

	/// <summary>
	/// The block object's.
	/// </summary>
	public static BlockClass[,] block;

	/// <summary>
	/// The new blocks.
	/// </summary>
	public static BlockClass[,] newBlock = new BlockClass[4, 8];

	/// <summary>
	/// The sub to put score.
	/// </summary>
	int subScore;

	/// <summary>
	/// The multiplier score.
	/// </summary>
	int multipliScore;

	/// <summary>
	/// The collision tag.
	/// </summary>
	public string collisionTag;

	/// <summary>
	/// The google main page.
	/// </summary>
	public string googleMainPage;

	/// <summary>
	/// The google page event.
	/// </summary>
	public string googlePageEvent;

	/// <summary>
	/// The find cells.
	/// </summary>
	public static ArrayList findCells;

	/// <summary>
	/// The temp blocks.
	/// </summary>
	public static ArrayList tempBlocks;

	/// <summary>
	/// The temp direction.
	/// </summary>
	public static ArrayList tempDirection;

	//------------------------------------

	//Sources of sound
	private AudioSource secondAudioSource;

	//Music effect
	public AudioClip clickButton;

	public AudioClip soundDrag;

	public AudioClip soundDrop;

	//------------------------------------

	//Objects
	public GameObject cloneBlock;

	public Transform backGround;

	public Transform parent;

	public Transform balloon;

	public Transform cloneBalloon;

	public Transform cloneShine;

	public Transform parentShine;

	public Transform thisPlace;

	public Transform crackBlock;

	public Transform axe;

	public Transform jail;

	//Some arrows for balloon
	public Transform Arrow;

	public Transform DotLine;

	public Transform Shine;

	public Transform OtherArrow1;

	public Transform OtherArrow2;

	public Transform OtherArrow3;

	public Transform OtherArrow4;

	public Transform OtherArrow5;

	public Transform OtherArrow6;

	public Transform PointToText;

	//Tap to continue label
	public ExTweenAlpha TapToContinue;

	//Animation's objects
	public exSpriteAnimation trash;

	public exSpriteFont numberBomb;

	//Atlas of blocks
	public exAtlas atlasBlock;

	//Instantiate blocks (see the tutorial).
	public GameObject[] instantBlock = new GameObject[9];

	//------------------------------------

	//Score sound
	public  AudioClip[] scoreSound = new AudioClip[6];

	//------------------------------------

	//We choose step of our tutorial
	private int gStep;

	//We must have some variables of exSprite, exSpriteAnimation and exTween to 
	//assign message to balloon
	private exSprite _balloonExSprite;

	private exSpriteAnimation _balloonExSpriteAnimation;

	private exSpriteAnimation _arrowExSpriteAnimation;

	private exSpriteAnimation _pointToTextExSpriteAnimation;

	private exSpriteAnimation _ShineExSpriteAnimation;

	private ExTweenAlpha _balloonExTweenAlpha;

	private ExTweenAlpha _shineExTweenAlpha;
	
	//------------------------------------
	
	//Start of event
	void Start () {
		mainCamera = Camera.mainCamera;

		secondAudioSource = GameObject.Find ("SoundManager").GetComponent<AudioSource> ();

		findCells = new ArrayList ();
		tempBlocks = new ArrayList ();
		tempDirection = new ArrayList ();

		_balloonExSprite = balloon.GetComponent<exSprite>();
		_balloonExSpriteAnimation = balloon.GetComponent<exSpriteAnimation>();

		_arrowExSpriteAnimation = Arrow.GetComponent<exSpriteAnimation>();

		_pointToTextExSpriteAnimation = PointToText.GetComponent<exSpriteAnimation>();

		_ShineExSpriteAnimation = Shine.GetComponent<exSpriteAnimation>();

		_balloonExTweenAlpha = balloon.GetComponent<ExTweenAlpha>();
		_shineExTweenAlpha = Shine.GetComponent<ExTweenAlpha>();

		//Look from which window we call this scene and then assign event of google event 
		//to send on Google Analytics (for control how many players look this windows)
		if(Menu.resumeFromHelp == 1){
			googlePageEvent = "/Options_menu_help_buttons";
		}else{
			googlePageEvent = "/Game_play_help_buttons";
		}

		//Generate blocks and play cool animation, also put we arrow and background
		StartCoroutine(CreateField());

		// Piece creation uses the block array built in CreateField, so the order of these calls
		// must stay as it is.
		StartCoroutine (Create4Block());

		StartCoroutine (StartingGame());	
	}

	//Update event
	void Update () {
		//If we exit from Help use Esc key
		if (Input.GetKeyDown("escape")) {
			StartCoroutine(LoadNextScene());
		}
		
		MouseInput();
	}

	/// <summary>
	/// Starting with the slide animation field blocks and the background disappeared.
	/// </summary>
	/// <returns>The dawn.</returns>
	IEnumerator StartingGame() {
		yield return new WaitForSeconds(1.1f);
		// The background is moved far off screen once the opening slide-in has had time to play.
		backGround.transform.position = new Vector3(1000,1000,1000);
		
		//After animation we first show balloon and play animation
		gStep = 1;
		GoogleMainPage(gStep);
		StartCoroutine(ShowBalloon(gStep));
	}

	/// <summary>
	/// First we create field and prefabs of blocks (instantiate blocks)
	/// </summary>
	/// <returns>The field.</returns>
	public IEnumerator CreateField() {
		
		//Create blocks
		block = new BlockClass[widthField, heightField];
		for(int i = 0; i < widthField; i++) {
			for(int j = 0; j < heightField; j++) {
				block[i,j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
				
				//Create some parameter
				block[i,j].BlockCreateObject(i * widthField + j, null, new Vector3(j, -i, 2));
				
				block[i, j].BlockSetDirection(0);
				block[i, j].BlockSetColor(0);
			}
		}
		
		CreateArrayField();
		
		yield return null;
	}
	
	/// <summary>
	/// We must change a normal texture for shine effect, 
	/// so first we must choose color and direction of block
	/// </summary>
	/// <param name="locColor">Color of the block.</param>
	/// <param name="locBlock">Locating block.</param>
	/// <param name="locDirection">Direction of the block.</param>
	void SetTexture(int locColor, GameObject locBlock, int locDirection) {
		// The atlas keeps four direction frames per colour, with colours starting at 1: colour 3,
		// direction 2 gives frame 10.
		locBlock.GetComponent<exSprite>().SetSprite(atlasBlock, (locColor - 1) * 4 + locDirection, false);
	}
	
	/// <summary>
	/// We create field of blocks
	/// </summary>
	void CreateArrayField() {
		
		SetDataToCell(0, 4, 2, 3);
		SetDataToCell(0, 5, 4, 4);
		SetDataToCell(0, 7, 2, 1);
		
		SetDataToCell(1, 1, 1, 2);
		SetDataToCell(1, 5, 2, 3);
		SetDataToCell(1, 6, 4, 5);
		SetDataToCell(1, 11, 3, 6);
		
		SetDataToCell(2, 0, 3, 3);
		SetDataToCell(2, 1, 3, 5);
		SetDataToCell(2, 2, 4, 6);
		
		SetDataToCell(3, 0, 2, 6);
		SetDataToCell(3, 2, 3, 1);
		SetDataToCell(3, 3, 4, 1);
		SetDataToCell(3, 7, 3, 5);
		SetDataToCell(3, 8, 1, 6);
		
		SetDataToCell(4, 6, 3, 6);
		SetDataToCell(4, 7, 2, 3);
		SetDataToCell(4, 8, 2, 2);
		SetDataToCell(4, 9, 4, 3);
		SetDataToCell(4, 10, 4, 3);
		
		SetDataToCell(5, 8, 2, 4);
		SetDataToCell(5, 9, 4, 1);
		SetDataToCell(5, 10, 3, 4);
		SetDataToCell(5, 11, 3, 4);
		
		SetDataToCell(6, 9, 1, 2);
		SetDataToCell(6, 11, 2, 2);
		
		SetDataToCell(7, 0, 3, 4);
		SetDataToCell(7, 1, 4, 3);
		SetDataToCell(7, 2, 3, 2);
		SetDataToCell(7, 3, 1, 5);
		SetDataToCell(7, 9, 2, 4);
		
		SetDataToCell(8, 2, 2, 1);
		SetDataToCell(8, 3, 2, 5);
		
		SetDataToCell(9, 8, 3, 5);
		SetDataToCell(9, 9, 1, 3);
		SetDataToCell(9, 11, 3, 1);
		
		SetDataToCell(10, 0, 4, 3);
		SetDataToCell(10, 1, 4, 4);
		SetDataToCell(10, 4, 1, 6);
		SetDataToCell(10, 5, 4, 5);
		SetDataToCell(10, 9, 1, 6);
		SetDataToCell(10, 11, 2, 3);
		
		SetDataToCell(11, 2, 1, 4);
		SetDataToCell(11, 3, 4, 2);
		SetDataToCell(11, 4, 1, 1);
		SetDataToCell(11, 6, 1, 4);
		SetDataToCell(11, 9, 2, 4);
	}
	
	/// <summary>
	/// Set all data to cell of field
	/// </summary>
	/// <param name="iC">The i Identifier.</param>
	/// <param name="jC">The j Identifier.</param>
	/// <param name="locDirection">Loc direction.</param>
	/// <param name="locColor">Loc color.</param>
	void SetDataToCell(int iC, int jC, int locDirection, int locColor) {
		block[iC, jC].BlockSetDirection(locDirection);
		block[iC, jC].BlockSetColor(locColor);
		// The object is made again with the block prefab on the front layer (z 0), in place of the
		// empty placeholder made in CreateField.
		block[iC, jC].BlockCreateObject(iC * widthField + jC, cloneBlock, new Vector3(jC, -iC, 0));
		block[iC, jC].BlockGetObject().transform.parent = parent;

		//Create instance shine
		Transform clonedShine = (Transform)Instantiate(cloneShine, new Vector3(jC, -iC, 0.1f), Quaternion.identity);
		clonedShine.parent = parentShine;

		//Color and direction change
		SetTexture(locColor, block[iC, jC].BlockGetObject(), locDirection);
	}

	/// <summary>
	/// First we create blocks and after that assign into array
	/// </summary>
	/// <returns>The first 4 block.</returns>
	public IEnumerator Create4Block() {
		// Each piece is built at the origin so its four children keep their local offsets, and
		// then moved to its slot.
		for(int j = 0; j < instantBlock.Length; j++) {
			instantBlock[j].transform.position = new Vector3(0, 0, 0);
			
			CreateLittleBlock(j, instantBlock[j]);
			
			instantBlock[j].transform.position = GetVectorPosition(j);
		}
		
		CreateArrayInstantiate();
		
		yield return null;
	}

	/// <summary>
	/// Gets the vector position.
	/// </summary>
	/// <returns>The vector position.</returns>
	/// <param name="i">The index.</param>
	public Vector3 GetVectorPosition(int i) {
		switch(i) {
		case 0: return new Vector3(0.81f, -21, 0);
		case 1: return new Vector3(0.81f, -19, 0);
		case 2: return new Vector3(0.81f, -15.75f, 0);
		case 3: return new Vector3(0.9f, -12.88f, 0);
		case 4: return new Vector3(3.215f, -12.88f, 0);
		case 5: return new Vector3(5.53f, -12.88f, 0);
		case 6: return new Vector3(7.845f, -12.88f, 0);
		case 7: return new Vector3(10.16f, -12.88f, 0);
		case 8: return new Vector3(4.58f, -15.82f, 0);
		default: return new Vector3(0, 0, 0);
		}
	}

	/// <summary>
	/// Which create a one of four block 
	/// </summary>
	/// <param name="j">The index</param>
	void CreateLittleBlock(int j, GameObject parent) {
		Vector3 tempPosition = new Vector3(0, 0, 0);
		
		// The children are placed in order top-left, bottom-left, top-right, bottom-right, the
		// same order AddInstantBlockToArray expects for indexes 0 to 3.
		for(int i = 0; i < 4; i++) {
			switch(i) {
			case 0: tempPosition = new Vector3(-0.5f, 0.5f, 0); break;
			case 1: tempPosition = new Vector3(-0.5f, -0.5f, 0); break;
			case 2: tempPosition = new Vector3(0.5f, 0.5f, 0); break;
			case 3: tempPosition = new Vector3(0.5f, -0.5f, 0); break;
			default: break;
			}
			
			newBlock[i,j] = ScriptableObject.CreateInstance(typeof(BlockClass)) as BlockClass;
			newBlock[i, j].BlockCreateObject(i + j * 4, cloneBlock, tempPosition);
			newBlock[i, j].BlockGetObject().transform.parent = parent.transform;
		}
	}

	/// <summary>
	/// Which assign four blocks in array. Replace a texture accordingly.
	/// </summary>
	void CreateArrayInstantiate() {

		//Replace texture
		SetTexture(3, newBlock[0, 0].BlockGetObject(), 1);
		SetTexture(3, newBlock[1, 0].BlockGetObject(), 3);
		SetTexture(1, newBlock[2, 0].BlockGetObject(), 2);
		SetTexture(5, newBlock[3, 0].BlockGetObject(), 2);
		
		SetTexture(1, newBlock[0, 1].BlockGetObject(), 4);
		SetTexture(6, newBlock[1, 1].BlockGetObject(), 1);
		SetTexture(2, newBlock[2, 1].BlockGetObject(), 3);
		SetTexture(4, newBlock[3, 1].BlockGetObject(), 1);
		
		SetTexture(1, newBlock[0, 2].BlockGetObject(), 2);
		SetTexture(5, newBlock[1, 2].BlockGetObject(), 4);
		SetTexture(4, newBlock[2, 2].BlockGetObject(), 4);
		SetTexture(3, newBlock[3, 2].BlockGetObject(), 3);
		
		SetTexture(1, newBlock[0, 3].BlockGetObject(), 4);
		SetTexture(1, newBlock[1, 3].BlockGetObject(), 2);
		SetTexture(3, newBlock[2, 3].BlockGetObject(), 1);
		SetTexture(4, newBlock[3, 3].BlockGetObject(), 2);
		
		SetTexture(6, newBlock[0, 4].BlockGetObject(), 1);
		SetTexture(5, newBlock[1, 4].BlockGetObject(), 1);
		SetTexture(3, newBlock[2, 4].BlockGetObject(), 4);
		SetTexture(6, newBlock[3, 4].BlockGetObject(), 4);
		
		SetTexture(6, newBlock[0, 5].BlockGetObject(), 2);
		SetTexture(2, newBlock[1, 5].BlockGetObject(), 4);
		SetTexture(4, newBlock[2, 5].BlockGetObject(), 1);
		SetTexture(2, newBlock[3, 5].BlockGetObject(), 2);
		
		SetTexture(5, newBlock[0, 6].BlockGetObject(), 4);
		SetTexture(1, newBlock[1, 6].BlockGetObject(), 1);
		SetTexture(2, newBlock[2, 6].BlockGetObject(), 1);
		SetTexture(4, newBlock[3, 6].BlockGetObject(), 3);
		
		SetTexture(4, newBlock[0, 7].BlockGetObject(), 3);
		SetTexture(2, newBlock[1, 7].BlockGetObject(), 3);
		SetTexture(3, newBlock[2, 7].BlockGetObject(), 4);
		SetTexture(3, newBlock[3, 7].BlockGetObject(), 2);
		
		//Automatic add blocks to field
		SetDataToCell4Block(0, 6, 4, 5);
		SetDataToCell4Block(1, 6, 1, 1);
		SetDataToCell4Block(2, 6, 1, 2);
		SetDataToCell4Block(3, 6, 3, 4);
	}
	
	void SetDataToCell4Block(int i, int j, int locDirection, int locColor) {
		newBlock[i, j].BlockSetDirection(locDirection);
		newBlock[i, j].BlockSetColor(locColor);
	}
	
	/// <summary>
	/// We play all animation of blocks
	/// </summary>
	/// <returns>The blocks.</returns>
	public IEnumerator TurnBlocks() {
		
		for(int i = 0; i < heightField; i++) {
			for(int j = 0; j < widthField; j++) {
				
				
				// newBlock[0, colour] is used as a per-colour template, so a colour value must
				// stay inside 0 to 7 or this indexing throws.
				if(newBlock[0, block[i, j].BlockGetOldColor()].GetExSpriteOnBlock() == null ||
				   newBlock[0, block[i, j].BlockGetOldColor()].GetExSpriteOnBlock().sprite == null) {
					newBlock[0, block[i, j].BlockGetColor()].CopyBlocksParameters(block[i, j].BlockGetObject().transform);
				}else{
					newBlock[0, block[i, j].BlockGetColor()].CopyBlocksParameters(block[i, j].BlockGetObject().transform);
					newBlock[0, block[i, j].BlockGetOldColor()].CopyBlocksParameters(block[i, j].BlockGetObject().transform);
				}
				
				// Each direction value from 1 to 4 maps to a fixed rotation; 0 (empty) keeps its
				// current angle.
				block[i, j].BlockGetObject().ftAnimationTurnBlock(block[i, j].BlockGetDirection());
				
				switch(block[i, j].BlockGetDirection()) {
				case 1: {
					block[i, j].BlockGetObject().transform.eulerAngles = new Vector3(0, 0, 0); break;
				}
				case 2: {
					block[i, j].BlockGetObject().transform.eulerAngles = new Vector3(0, 0, 180); break;
				}
				case 3: {
					block[i, j].BlockGetObject().transform.eulerAngles = new Vector3(0, 0, -90); break;
				}
				case 4: {
					block[i, j].BlockGetObject().transform.eulerAngles = new Vector3(0, 0, 90); break;
				}
				}
			}
		}
		
		// Matching runs only after every block has turned, since the match rules read the final
		// colours.
		Finder();
		
		int countDelete = 0;
		
		for(int i = 0; i < tempBlocks.Count; i++) {
			countDelete++;
			//Play animation about directions
			((GameObject)tempBlocks[i]).ftAnimationClearBlock();
		}
		
		// The clear animation is only waited on when at least one block was matched.
		if(countDelete > 0) {
			yield return new WaitForSeconds(0.7f);
		}
		
		//And destroy animation
		for(int i = 0; i < tempBlocks.Count; i++) {
			// Blocks in tempBlocks fade and shrink over one second and are destroyed after that
			// second.
			if(((GameObject)tempBlocks[i]).gameObject != null) {
				//Finally clear all blocks
				((GameObject)tempBlocks[i]).GetComponent<ExTweenAlpha>().duration = 1;
				((GameObject)tempBlocks[i]).GetComponent<ExTweenAlpha>().Play(true);
				((GameObject)tempBlocks[i]).GetComponent<ExTweenScale>().Play(true);
				
				Destroy(((GameObject)tempBlocks[i]).gameObject, 1f);
			}
		}
		
		yield return null;
	}

	/// <summary>
	/// Row above, or -1 on the border.
	/// </summary>
	/// <returns>The up index.</returns>
	/// <param name="number">Number.</param>
	public int DetectUp(int number) {
		// DetectUp and DetectLeft treat index 0 as a border; DetectDown and DetectRight treat
		// heightField as one, so the field must stay square.
		int result = number - 1;
		if(result < 0) return -1;
		return result;
	}

	/// <summary>
	/// Row below, or -1 on the border.
	/// </summary>
	/// <returns>The down index.</returns>
	/// <param name="number">Number.</param>
	public int DetectDown(int number) {
		int result = number + 1;
		if(result >= heightField) return -1;
		return result;
	}

	/// <summary>
	/// Column on the left, or -1 on the border.
	/// </summary>
	/// <returns>The left index.</returns>
	/// <param name="number">Number.</param>
	public int DetectLeft(int number) {
		int result = number - 1;
		if(result < 0) return -1;
		return result;
	}

	/// <summary>
	/// Column on the right, or -1 on the border.
	/// </summary>
	/// <returns>The right index.</returns>
	/// <param name="number">Number.</param>
	public int DetectRight(int number) {
		int result = number + 1;
		if(result == heightField) return -1;
		return result;
	}
	
	/// <summary>
	/// We detect which cells on field have one color 
	/// and clear they. After we show score which we 
	/// get from this blocks. We must count secret score.
	/// </summary>
	void Finder() {
		// Both lists are reset on every call, so only matches from this pass are cleared.
		tempBlocks.Clear();
		findCells.Clear();
		
		// Counts down from 144 cells; it cannot go below zero inside a 12x12 loop, so the early
		// return never fires on this field.
		int number = widthField * heightField;
		
		for(int i = 0; i < widthField; i++) {
			for(int j = 0; j < heightField; j++) {
				number--;
				if(number < 0) return;
				// A group starts from a cell that has a same-coloured neighbour on two sides;
				// DeleteCell then gathers the whole connected area.
				if(FindDirect(i, j) == 1) {
					subScore = 0;
					DeleteCell(i, j, 0);
					// subScore counts the cells added for this group only, and each group found
					// after the first raises the multiplier.
					if(subScore > 0) {
						StartCoroutine(ShineBlock(1));
						StartCoroutine(ScoreBalloon(new Vector3(j, -i, -1), subScore, multipliScore));
						multipliScore++;
					}
				}
			}
		}
		
		//Finally clear direction and color
		foreach(int locNumber in findCells) {
			// Turns a flat number back into a cell: with width 12, 43 gives iPos 3 and jPos 7. The
			// same i * width + j form is used when the numbers are made.
			int iPos = locNumber / widthField ;
			int jPos = locNumber - iPos * widthField ;
			// The cells are emptied only after the whole scan so earlier groups do not change the
			// colours that later starts are checked against.
			block[iPos, jPos].BlockSetColor(0);
			block[iPos, jPos].BlockSetDirection(0);
			tempBlocks.Add(block[iPos, jPos].BlockGetObject());
		}
	}
	
	/// <summary>
	/// We check horizontal, vertical on the border and center of field.
	/// </summary>
	/// <returns>The direct.</returns>
	/// <param name="i">The index.</param>
	/// <param name="j">The j index.</param>
	public int FindDirect(int i, int j) {
		// Returns 1 when any two of the four neighbours share this cell's colour, including a
		// straight line across it; empty cells never match.
		int tempColor = block[i, j].BlockGetColor();
		if(tempColor == 0) return -1;
		//border field
		if(DetectUp(i) != -1 && DetectRight(j) != -1) 
			if(block[DetectUp(i), j].BlockGetColor() == tempColor && block[i, DetectRight(j)].BlockGetColor() == tempColor) return 1;
		if(DetectUp(i) != -1 && DetectDown(i) != -1) 
			if(block[DetectUp(i), j].BlockGetColor() == tempColor && block[DetectDown(i), j].BlockGetColor() == tempColor)	return 1;
		if(DetectUp(i) != -1 && DetectLeft(j) != -1) 
			if(block[DetectUp(i), j].BlockGetColor() == tempColor && block[i, DetectLeft(j)].BlockGetColor() == tempColor)	return 1;
		if(DetectRight(j) != -1 && DetectDown(i) != -1) 
			if(block[i, DetectRight(j)].BlockGetColor() == tempColor && block[DetectDown(i), j].BlockGetColor() == tempColor) return 1;
		if(DetectRight(j) != -1 && DetectLeft(j) != -1) 
			if(block[i, DetectRight(j)].BlockGetColor() == tempColor && block[i, DetectLeft(j)].BlockGetColor() == tempColor)	return 1;
		if(DetectDown(i) != -1 && DetectLeft(j) != -1) 
			if(block[DetectDown(i), j].BlockGetColor() == tempColor && block[i, DetectLeft(j)].BlockGetColor() == tempColor)	return 1;
		return -1;
	}
	
	/// <summary>
	/// We have all cells with one color and delete he. Also we start secret count
	/// for score.
	/// </summary>
	/// <param name="i">The index.</param>
	/// <param name="j">The j index.</param>
	/// <param name="oldDirection">Old direction.</param>
	void DeleteCell(int i, int j, int oldDirection) {
		// Looking a cell up in findCells stops a group from being counted twice and stops the
		// recursion from running in circles.
		bool testExists = false;
		int tempColor = block[i, j].BlockGetColor();
		foreach(int locNumber in findCells) {
			if(locNumber == i * widthField + j) {
				testExists = true;
				break;
			}
		}
		
		if(!testExists) {
			findCells.Add(i * widthField + j);
			subScore++;
			
			// oldDirection is the side the call came from (1 up, 2 down, 3 left, 4 right), so the
			// search does not go straight back to that cell.
			if(FindSelectDirect(i, j) == 1) {
				if(oldDirection != 1 && DetectUp(i) != -1 && block[DetectUp(i), j].BlockGetColor() == tempColor) DeleteCell(DetectUp(i), j, 2);
				if(oldDirection != 2 && DetectDown(i) != -1 && block[DetectDown(i), j].BlockGetColor() == tempColor) DeleteCell(DetectDown(i), j, 1);
				if(oldDirection != 3 && DetectLeft(j) != -1 && block[i, DetectLeft(j)].BlockGetColor() == tempColor) DeleteCell(i, DetectLeft(j), 4);
				if(oldDirection != 4 && DetectRight(j) != -1 && block[i, DetectRight(j)].BlockGetColor() == tempColor) DeleteCell(i, DetectRight(j), 3);
			}
		}
	}
	
	/// <summary>
	/// We find that's cells who has one color.
	/// </summary>
	/// <returns>The selected direction.</returns>
	/// <param name="i">The index.</param>
	/// <param name="j">The j index.</param>
	public int FindSelectDirect(int i, int j) {
		// Returns 1 as soon as one side neighbour has the same colour; 0 means the cell has no
		// match or is empty.
		int tempColor = block[i, j].BlockGetColor();
		if(tempColor == 0) return 0;
		if(DetectUp(i) != -1 && block[DetectUp(i), j].BlockGetColor() == tempColor) return 1;
		if(DetectDown(i) != -1 && block[DetectDown(i), j].BlockGetColor() == tempColor) return 1;
		if(DetectLeft(j) != -1 && block[i, DetectLeft(j)].BlockGetColor() == tempColor) return 1;
		if(DetectRight(j) != -1 && block[i, DetectRight(j)].BlockGetColor() == tempColor) return 1;
		return 0;
	}
	
	/// <summary>
	/// Do a balloon with score. We put here position, score and multiple score.
	/// </summary>
	/// <returns>The balloon.</returns>
	/// <param name="position">Position.</param>
	/// <param name="score">Score.</param>
	/// <param name="multipli">Multipli.</param>
	public IEnumerator ScoreBalloon(Vector3 position, int score, int multipli) {
		// A chained group shows up 0.1 s later so its balloon does not overlap the first one.
		if(multipli > 0) {
			yield return new WaitForSeconds(0.1f);
		}

		Transform balloon = (Transform)Instantiate(cloneBalloon, position, Quaternion.identity);

		balloon.GetComponent<exSpriteAnimation>().SetFrame("Score", ScoreToVector(score));

		if(multipli > 0) {
			// The multiplier balloon sits 2.4 units to the right and is a child of the score
			// balloon, so both are destroyed together.
			Transform balloonm = (Transform)Instantiate(cloneBalloon, position + new Vector3(2.4f, 0, 0), Quaternion.identity);
			balloonm.GetComponent<exSpriteAnimation>().SetFrame("Score", GetMultipli(multipli));
			balloonm.parent = balloon;
		}

		// Balloons near the right edge are moved to x = 8 to stay on screen; with a multiplier
		// this already happens from x > 8.
		if(position.x > 10) {
			balloon.position = new Vector3(8, position.y, position.z);
		}else if(position.x > 8 && multipli > 0){
			balloon.position = new Vector3(8, position.y, position.z);
		}

		// scoreSound has six clips, so the multiplier must stay from 0 to 5.
		secondAudioSource.PlayOneShot(scoreSound[multipli]);

		yield return new WaitForSeconds(2f);

		Destroy(balloon.gameObject);
	}

	/// <summary>
	/// Scores converter. 
	/// </summary>
	/// <returns>The vector.</returns>
	/// <param name="score">Score.</param>
	public int ScoreToVector(int score) {
		// Score frames start at 3 cells: 3 gives frame 0 and 10 gives frame 7; any other count
		// also gives frame 0.
		switch(score) {
		case 3: return 0;
		case 4: return 1;
		case 5: return 2;
		case 6: return 3;
		case 7: return 4;
		case 8: return 5;
		case 9: return 6;
		case 10: return 7;
		default: return 0;
		}
	} 

	/// <summary>
	/// Multiply score conversion.
	/// </summary>
	/// <returns>The multipli.</returns>
	/// <param name="multi">Multi.</param>
	public int GetMultipli(int multi) {
		// Multiplier frames follow the score frames: x1 gives frame 8, x5 frame 12.
		switch(multi) {
		case 1: return 8;
		case 2: return 9;
		case 3: return 10;
		case 4: return 11;
		case 5: return 12;
		default: return 8;
		}
	}

	/// <summary>
	/// Calculates the score.
	/// </summary>
	/// <returns>The score.</returns>
	/// <param name="score">Score.</param>
	/// <param name="multipli">Multipli.</param>
	public int CalculateScore(int score, int multipli) {
		// Base points grow by one more each time: 3, 7, 12, 18 … 52, and a 5-cell group at x2
		// gives 24. Fewer than 3 or more than 10 cells give 0.
		switch(score) {
		case 3: return 3 * multipli;
		case 4: return 7 * multipli;
		case 5: return 12 * multipli;
		case 6: return 18 * multipli;
		case 7: return 25 * multipli;
		case 8: return 33 * multipli;
		case 9: return 42 * multipli;
		case 10: return 52 * multipli;
		default: return 0;
		}
	}

	/// <summary>
	/// We animation effect moved four or eight block on a start position. 
	/// If we use 8 blocks, those that first four will become for use.
	/// </summary>
	/// <returns>The move block.</returns>
	/// <param name="number">Number.</param>
	IEnumerator AnimationMoveBlock(int number, int additional) {
		// Moves pieces 0 to number-1 into slots shifted by additional, so (6, 1) moves each piece
		// up one slot.
		for(int i = 0; i < number; i++) {
			StartCoroutine(TurnBlockToPosition(instantBlock[i].transform, GetVectorPosition(i + additional)));
		}

		// Only the six-piece move opens the next balloon; the two-piece move after a return does
		// not.
		if(number == 6) {
			yield return new WaitForSeconds(1);
			gStep += 1;
			StartCoroutine(ShowBalloon(gStep));
		}
	}

	/// <summary>
	/// We lerp speed animation.
	/// </summary>
	/// <returns>The block to position.</returns>
	/// <param name="block">Block.</param>
	/// <param name="endPosition">End position.</param>
	IEnumerator TurnBlockToPosition(Transform block, Vector3 endPosition) {
		// Lerp closes 20% of the gap on each pass, so the loop depends on float rounding at last
		// landing exactly on the end point.
		while(block.position != endPosition) {
			block.position = Vector3.Lerp(block.position, endPosition, 0.2f);
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// We animation clearing block when user use bonus.
	/// </summary>
	/// <param name="yPos">Y position.</param>
	/// <param name="xPos">X position.</param>
	void ClearBlock(int yPos, int xPos) {
		block[yPos, xPos].BlockSetColor(0);
		block[yPos, xPos].BlockSetDirection(0);

		StartCoroutine(CrackBlock(xPos, yPos));
	}

	/// <summary>
	/// We do animation when user use bonus and clear block.
	/// </summary>
	/// <returns>The block.</returns>
	/// <param name="xPos">X position.</param>
	/// <param name="yPos">Y position.</param>
	IEnumerator CrackBlock(int xPos, int yPos) {
		Transform locBlock = block[yPos, xPos].BlockGetObject().transform;

		locBlock.Translate (0, 0, -1, Space.Self);

		Transform locCrack = (Transform)Instantiate(crackBlock, locBlock.position, Quaternion.identity);
		locCrack.parent = locBlock;
		locBlock.GetComponent<ExTweenAlpha>().duration = 1;
		locBlock.GetComponent<ExTweenAlpha>().Play(true);
		locBlock.GetComponent<ExTweenScale>().Play(true);
		yield return new WaitForSeconds(1f);
		Destroy(locBlock.gameObject);
	}
	
	/// <summary>
	/// Try to handle with a mouse input
	/// </summary>
	void MouseInput() {
		// A click only counts once nextStep is true, which blocks input while a balloon is still
		// fading in or a piece is animating.
		if (Input.GetMouseButtonDown(0) && nextStep) {
			if(!dragBlock) {
				// On these steps the click must hit a piece; on every other step any click moves
				// the tutorial on by one step.
				if(gStep == 2 || gStep == 4 || gStep == 12 || gStep == 14 || 
				   gStep == 16 || gStep == 18 ) {
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

					// The ray only reaches 12 units, so objects further from the camera cannot be
					// picked.
					if (Physics.Raycast(ray, out hit, 12)) {
						collisionTag = hit.transform.tag;
						if(collisionTag == "InstBlock" ) {
							if(gStep == 2 || gStep == 4) {
								dragBlock = true;
								secondAudioSource.PlayOneShot(soundDrag);
								
								// The piece index is read from the GameObject name, so each
								// draggable piece must be named with a plain integer or int.Parse
								// throws.
								int number = int.Parse(hit.transform.name);
								
								StartCoroutine(MoveDragBlock(hit.transform, number));
								StartCoroutine(AlphaDontReplace(hit.transform, number));
								
								gStep = 3;
								nextStep = false; //Still on this step
								
								StartCoroutine(ShowBalloon(gStep));
							}
						}else if(collisionTag == "Return") {                                                  //return block
							if(gStep == 12 || gStep == 14) {

								dragBlock = true;
								secondAudioSource.PlayOneShot(soundDrag);
								
								int number = int.Parse(hit.transform.name);
								
								StartCoroutine(MoveDragBlock(hit.transform, number));
								StartCoroutine(AlphaDontReplace(hit.transform, number));
								
								gStep = 13;
								nextStep = false; //Still on this step
								
								StartCoroutine(ShowBalloon(gStep));
							}
						}else if(collisionTag == "Bomb") {                                                   //bomb block
							if(gStep == 16 || gStep == 18) {

								dragBlock = true;
								secondAudioSource.PlayOneShot(soundDrag);
								
								int number = int.Parse(hit.transform.name);

								StartCoroutine(MoveDragBlock(hit.transform, number));

								gStep = 17;
								nextStep = false; //Still on this step

								StartCoroutine(ShowBalloon(gStep));

								hit.transform.GetChild(0).GetComponent<exSpriteAnimation>().Play("Axe");
							}
						}	
					}
				}else{
					gStep += 1;

					nextStep = false; //Still on this step

					StartCoroutine(AlphaInfoText(false));

					// Step 11 has no balloon of its own: the six pieces move up one slot and
					// AnimationMoveBlock shows step 12 when they are done.
					if(gStep == 11) {
						StartCoroutine(AnimationMoveBlock(6, 1));
					}

					// Step 11 shows no balloon here, and step 19 and up are driven by the
					// drop and WaitAndGo; only step 21 leaves the scene.
					if(gStep != 11 && gStep < 19) {
						StartCoroutine(ShowBalloon(gStep));
					}else if(gStep == 21) {
						StartCoroutine(ExitFromHowTo());
					}
				}
			}else{
				// Clicking again while a drag is active also advances the step, the same as the
				// tap-to-continue branch.
				gStep += 1;
				
				nextStep = false; //Still on this step
				
				StartCoroutine(AlphaInfoText(false));
				
				if(gStep == 11) {
					StartCoroutine(AnimationMoveBlock(6, 1));
				}
				
				if(gStep != 11 && gStep < 19) {
					StartCoroutine(ShowBalloon(gStep));
				}else if(gStep == 21) {
					StartCoroutine(ExitFromHowTo());
				}
			}
		}else if (Input.GetMouseButtonUp(0) && dragBlock) {
			dragBlock = false;
		}
	}
		
	/// <summary>
	/// Moves the drag block.
	/// </summary>
	/// <returns>The drag block.</returns>
	/// <param name="block">Block.</param>
	/// <param name="number">Number.</param>
	IEnumerator MoveDragBlock(Transform block, int number) {
		// Follows the pointer while the button is held; MouseInput clears dragBlock on release,
		// which ends this loop and starts the drop check below.
		while(dragBlock) {
			Vector3 screenMousePosWithDepth = new Vector3(
				Input.mousePosition.x,
				Input.mousePosition.y,
				mainCamera.WorldToScreenPoint(block.position).z
				);
			
			Vector3 aimPoint = mainCamera.ScreenToWorldPoint(screenMousePosWithDepth);
			
			// The piece is drawn 1.3 units above the pointer so the finger or cursor does not hide
			// it.
			CorrectPosition(block, aimPoint.x, aimPoint.y + 1.3f);
			
			
			yield return new WaitForSeconds(0.02f);
		}
		
		// Hides the drop marker off screen before the drop result is known.
		thisPlace.position = new Vector3(100,0,0);
		
		// The drop is only accepted when nextStep is already true, so a release before the balloon
		// has finished showing always sends the piece back.
		if(nextStep && AddInstantBlockToArray(block, number)) { //yes
			secondAudioSource.PlayOneShot(soundDrop);
			block.position = GetVectorPosition(number);
			
			// Each successful drop jumps the tutorial past its retry step: 3 to 5, 13 to 15, 17 to
			// 19, and 19 moves on to 20 after two seconds through WaitAndGo.
			if(gStep == 3) {
				gStep = 5;
				DotLine.parent = balloon;
			}else if(gStep == 13) {
				Shine.parent = null;
				StartCoroutine(AnimationMoveBlock(2, 2));
				gStep = 15;
			}else if(gStep == 17) {
				DotLine.parent = balloon;
				gStep = 19;
				StartCoroutine(WaitAndGo(2, 20));
			}
			nextStep = false;
			
			StartCoroutine(ShowBalloon(gStep));
		}else{ //no
			// On a failed return drop the piece is sent back to slot 3 instead of its own slot,
			// because AnimationMoveBlock(6, 1) has already moved the pieces up by one slot.
			if(gStep == 13) {
				gStep = 14;
				number = 3;
			}else if(gStep == 17) {
				block.GetChild(0).GetComponent<exSpriteAnimation>().Stop();
				block.GetChild(0).GetComponent<exSpriteAnimation>().SetFrame("Axe", 9);
				gStep = 18;
			}
			
			StartCoroutine(SlowPositing(number, block));	
			
			// Waits until ShowBalloon sets nextStep again before showing the retry balloon, so the
			// hint is not replaced while the piece is still sliding back.
			while(!nextStep) {
				yield return new WaitForSeconds(0.02f);
			}
			
			if(gStep == 3){
				gStep = 4;
			}
			
			nextStep = false;
			
			StartCoroutine(ShowBalloon(gStep));
		}
	}

	/// <summary>
	/// We assign block to main array and check that we can it.
	/// Your can assign only if you think carefully.
	/// </summary>
	/// <returns><c>true</c>, if instant block to array was added, <c>false</c> otherwise.</returns>
	/// <param name="locBlock">Loc block.</param>
	/// <param name="number">Number.</param>
	public bool AddInstantBlockToArray(Transform locBlock, int number) {
		// Snaps the dragged piece to the cell grid: (int) truncates toward zero, so x 6.7 becomes
		// 6.5 and y -7.3 becomes -7.5, then xPos = 6 and yPos = 7.
		locBlock.position = new Vector3((int)locBlock.position.x + 0.5f, (int)locBlock.position.y - 0.5f, -2.0f);
		int xPos = (int)locBlock.position.x;
		int yPos = Mathf.Abs((int)locBlock.position.y);
		
		//Yes if in the field
		if(xPos == 6 && yPos == 7 && number == 6) { //Output 4 blocks in the field
			
			// The four-cell piece covers (yPos, xPos) through (yPos+1, xPos+1); all four target
			// cells must be empty (colour 0) or the drop is refused and the piece slides back.
			if((block[yPos, xPos].BlockGetColor() == 0) && 
			   (block[yPos + 1, xPos].BlockGetColor() == 0) && 
			   (block[yPos, xPos + 1].BlockGetColor() == 0) && 
			   (block[yPos + 1, xPos + 1].BlockGetColor() == 0)) {
				
				block[yPos, xPos].BlockSetDirection(newBlock[0, number].BlockGetDirection());
				block[yPos, xPos].BlockSetColor(newBlock[0, number].BlockGetColor());	
				// Each newBlock object is handed over to the field and its slot is set to null, so
				// SetInstantBlockAlpha and later code skip cells that no longer own an object.
				block[yPos, xPos].BlockSetObjectFull(newBlock[0, number].BlockGetObject(), new Vector3(xPos, -yPos, 2), parent);
				newBlock[0, number].BlockSetObject(null);
				
				block[yPos + 1, xPos].BlockSetDirection(newBlock[1, number].BlockGetDirection());
				block[yPos + 1, xPos].BlockSetColor(newBlock[1, number].BlockGetColor());	
				block[yPos, xPos + 1].BlockSetObjectFull(newBlock[2, number].BlockGetObject(), new Vector3(xPos + 1, -yPos, 2), parent);
				newBlock[2, number].BlockSetObject(null);
				
				block[yPos, xPos + 1].BlockSetDirection(newBlock[2, number].BlockGetDirection());
				block[yPos, xPos + 1].BlockSetColor(newBlock[2, number].BlockGetColor());	
				block[yPos + 1, xPos].BlockSetObjectFull(newBlock[1, number].BlockGetObject(), new Vector3(xPos, -yPos - 1, 2), parent);
				newBlock[1, number].BlockSetObject(null);
				
				block[yPos + 1, xPos + 1].BlockSetDirection(newBlock[3, number].BlockGetDirection());
				block[yPos + 1, xPos + 1].BlockSetColor(newBlock[3, number].BlockGetColor());	
				block[yPos + 1, xPos + 1].BlockSetObjectFull(newBlock[3, number].BlockGetObject(), new Vector3(xPos + 1, -yPos - 1, 2), parent);
				newBlock[3, number].BlockSetObject(null);
				
				locBlock.position = new Vector3(0, 0, 0);
				
				return true;
			}
		}else if(xPos > 9  && xPos < 11 && yPos > 14 && yPos < 16 && number == 2) { //Return block
			locBlock.position = new Vector3(100, 0, 0);
			return true;
		}else if(xPos == 8 && yPos == 6 && number == 8) {	//Bomb block
			locBlock.GetChild(0).GetComponent<exSpriteAnimation>().Stop();
			locBlock.GetChild(0).GetComponent<exSpriteAnimation>().SetFrame("Axe", 9);
			locBlock.position = new Vector3(100, 0, 0);
			
			// ClearBlock is guarded by colour > 0 because an empty cell has no live block object
			// to crack and destroy.
			if(block[yPos, xPos].BlockGetColor() > 0) ClearBlock(yPos, xPos);
			if(block[yPos, xPos + 1].BlockGetColor() > 0) ClearBlock(yPos, xPos + 1);
			if(block[yPos + 1, xPos].BlockGetColor() > 0) ClearBlock(yPos + 1, xPos);
			if(block[yPos + 1, xPos + 1].BlockGetColor() > 0) ClearBlock(yPos + 1, xPos + 1);
			numberBomb.text = "0";
			
			return true;
		}
		
		//No match
		return false;
	}
	
	/// <summary>
	/// Correct instant blocks position to field
	/// </summary>
	/// <param name="locBlock">Loc block.</param>
	/// <param name="x">The x index.</param>
	/// <param name="z">The z index.</param>
	void CorrectPosition(Transform locBlock, float x, float z) {
		// Over the field area the piece snaps toward the cell under the pointer and the marker
		// shows that cell; above the field it follows the pointer freely.
		if(x > 0 && x < 11 && z < 0 && z > -11) { //4 block
			locBlock.position = Vector3.Lerp(locBlock.position, new Vector3((int)x + 0.5f, (int)z - 0.5f, -2.1f), 0.2f);
			thisPlace.position = new Vector3((int)x + 0.5f, (int)z - 0.5f, -2.08f);
		}else if(x > 9.23f && x < 11.23f && z < -14 && z > -16.9f) { //Return block
			locBlock.position = Vector3.Lerp(locBlock.position, new Vector3(10.23f, -15.69f, -2.1f), 0.2f);
		}else{
			locBlock.position = Vector3.Lerp(locBlock.position, new Vector3(x, z, -2.1f), 0.2f);
			thisPlace.position = new Vector3(100, 2.08f, 0f);
		}
	}
	
	/// <summary>
	/// We set alpha colors accordingly as you held instantiate block.
	/// </summary>
	/// <returns>The don't replace.</returns>
	/// <param name="locBlock">Loc block.</param>
	/// <param name="number">Number.</param>
	IEnumerator AlphaDontReplace(Transform locBlock, int number) {
		while(dragBlock) {
			int xPos = (int)locBlock.position.x;
			int yPos = Mathf.Abs((int)locBlock.position.y);
			
			// Only x and y from 0 to 10 are checked, so the +1 neighbours used below stay inside
			// the 12x12 field.
			if(xPos > -1 && xPos < 11 && yPos > -1 && yPos < 11) {
				// Alpha works as a two-state flag: 1.0 means the cells below are free, 0.5 means
				// the drop would hit a filled cell; it is only rewritten when the state changes.
				if(newBlock[0, number].GetExSpriteOnBlock().color.a == 1.0f) {
					if (block[yPos, xPos].BlockGetColor() != 0 || 
					    block[yPos + 1, xPos].BlockGetColor() != 0 || 
					    block[yPos, xPos + 1].BlockGetColor() != 0 || 
					    block[yPos + 1, xPos + 1].BlockGetColor() != 0) {
						
						SetInstantBlockAlpha(number, 0.5f);
						
					}	
				}else if(newBlock[0, number].GetExSpriteOnBlock().color.a == 0.5f)	{
					
					if (block[yPos, xPos].BlockGetColor() == 0 && 
					    block[yPos + 1, xPos].BlockGetColor() == 0 && 
					    block[yPos, xPos + 1].BlockGetColor() == 0 && 
					    block[yPos + 1, xPos + 1].BlockGetColor() == 0) {
						
						SetInstantBlockAlpha(number, 1.0f);
						
					}	
				}
			}else if(newBlock[0, number].GetExSpriteOnBlock().color.a == 0.5f) {
				SetInstantBlockAlpha(number, 1.0f);
			}
			
			yield return new WaitForSeconds(0.06f);
		}
		
		// Always returns full alpha when the drag ends, whatever the result of the drop.
		SetInstantBlockAlpha(number, 1.0f);
		
	}
	
	/// <summary>
	/// We add color to sprite.
	/// </summary>
	/// <param name="number">Number.</param>
	/// <param name="alpha">Alpha.</param>
	void SetInstantBlockAlpha(int number, float alpha) {
		if(newBlock[0, number].BlockGetObject() != null) {
			newBlock[0, number].BlockGetObject().GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		if(newBlock[1, number].BlockGetObject() != null) {
			newBlock[1, number].BlockGetObject().GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		if(newBlock[2, number].BlockGetObject() != null) {
			newBlock[2, number].BlockGetObject().GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		if(newBlock[3, number].BlockGetObject() != null) {
			newBlock[3, number].BlockGetObject().GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		
		// The drop marker is hidden while the piece shows as blocked and otherwise uses the same
		// alpha as the piece.
		if(alpha < 1.0f) 
			thisPlace.GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0f);
		else
			thisPlace.GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
		
	}
	
	/// <summary>
	/// When suer have take block and move accordingly on a Not correct position,
	/// we move back the block.
	/// </summary>
	/// <returns>The positing.</returns>
	/// <param name="i">The index.</param>
	/// <param name="locBlock">Loc block.</param>
	public IEnumerator SlowPositing(int i, Transform locBlock) {
		bool turn = true;
		while(turn) {
			// Lerp at 0.6 closes most of the gap each 0.02 s, so the piece comes back quickly; the
			// loop ends only when it is exactly in place.
			locBlock.position = Vector3.Lerp(locBlock.position, GetVectorPosition(i), 0.6f);
			if(locBlock.position == GetVectorPosition(i)) {
				turn = false;
			}
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	/// <summary>
	/// We are exit from this scene. We will calling corresponding scene.
	/// </summary>
	/// <returns>The from how to.</returns>
	public IEnumerator ExitFromHowTo() {
		// The background is brought in front of the field to cover it before the next scene loads
		// three seconds later.
		backGround.position = new Vector3(5.53f, -6.93f, -9);
		backGround.GetComponent<ExTweenAlpha>().Play(false);
		
		yield return new WaitForSeconds(3f);
		// resumeFromHelp 1 goes to the menu and 2 to the game; any other value stays in this
		// scene.
		switch(Menu.resumeFromHelp) {
		case 1:
			Application.LoadLevel ("Menu");
			break;
		case 2:
			Application.LoadLevel ("Game");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// For some effect's we assign speed and play.
	/// </summary>
	/// <returns>The and go.</returns>
	/// <param name="timer">Timer.</param>
	/// <param name="step">Step.</param>
	IEnumerator WaitAndGo(float timer, int step) {
		yield return new WaitForSeconds(timer);
		gStep = step;
		StartCoroutine(ShowBalloon(step));
	}

	/// <summary>
	/// Shows the balloon and assign message
	/// </summary>
	/// <returns>The balloon.</returns>
	/// <param name="step">Step.</param>
	IEnumerator ShowBalloon(int step) {
		
		Debug.Log ("This step = " + step);

		// The first balloon has nothing to fade out; later steps fade the current balloon and its
		// attached helpers for 0.6 s before changing them.
		if(step > 1){
			// On the drag steps (3, 4, 13, 14, 17, 18, 19) the balloon stays as it is and only the
			// attached arrows and labels are changed.
			if(gStep != 3 && gStep != 4 && 
			   gStep != 13 && gStep != 14 && 
			   gStep != 17 && gStep != 18 && gStep != 19) {
				_balloonExTweenAlpha.Play(false);
			}
			if(balloon.childCount > 0) {
				for(int i = 0; i < balloon.childCount; i++) {
					balloon.GetChild(i).GetComponent<ExTweenAlpha>().Play(false);
				}
			}

			yield return new WaitForSeconds(0.6f);
		}

		// Step 6 starts the turn-and-clear animation at the same time as its balloon; steps 7 and
		// 9 wait longer so earlier effects can finish first.
		if(gStep == 6) {
			StartCoroutine(TurnBlocks());
		}else if(step == 7) {
			yield return new WaitForSeconds(1.5f);
		}else if(step == 9) {
			yield return new WaitForSeconds(3f);
		}

		BalloonSettings(step);

		if(gStep != 3 && gStep != 4 && 
		   gStep != 13 && gStep != 14 && 
		   gStep != 17 && gStep != 18 && gStep != 19) {
			_balloonExTweenAlpha.Play(true);
		}
		if(balloon.childCount > 0) {
			for(int i = 0; i < balloon.childCount; i++) {
				balloon.GetChild(i).GetComponent<ExTweenAlpha>().Play(true);
			}
		}

		yield return new WaitForSeconds(0.6f);

		// Drag steps do not wait for tap to continue; nextStep is set here once the helpers are
		// visible, and the dotted line is detached so it stays put.
		if(gStep == 2 || gStep == 3 || gStep == 4 ||
		   step == 12 || step == 13 || step == 14 ||
		   step == 16 || step == 17 || step == 18) {
			DotLine.parent = null;
			nextStep = true;
		}
	}

	/// <summary>
	/// We add all settings for balloon when user know which step we must use.
	/// </summary>
	/// <param name="step">Step.</param>
	void BalloonSettings(int step) {
		switch(step) {
		case 1: 
			balloon.position = new Vector3(5.53f, -5.53f, -1f);
			_balloonExSpriteAnimation.SetFrame("HowTo", 0);
			StartCoroutine(AlphaInfoText(true));
			StartCoroutine(ShineBlock(2));
			break;
		case 2:
			balloon.position = new Vector3(5.53f, -3.18f, -1f);
			_balloonExSpriteAnimation.SetFrame("HowTo", 1);
			_balloonExSprite.scale = new Vector2(1.1f, 1.1f);
			Arrow.position = new Vector3(5.35f, -12, -1);
			_arrowExSpriteAnimation.SetFrame("HowTo", 13);
			Arrow.parent = balloon;
			DotLine.parent = balloon;
			Shine.position = new Vector3(7.845f, -12.88f, 1);
			Shine.parent = balloon;
			PointToText.position = new Vector3(4.8f, -10f, -1);
			PointToText.parent = balloon;
			GoogleMainPage(2);
			break;
		case 3:
			Arrow.position = new Vector3(4.2f, -7.5f, -1);
			_arrowExSpriteAnimation.SetFrame("HowTo", 11);
			Shine.parent = null;
			PointToText.parent = null;
			PointToText.position = new Vector3(3.8f, -9.8f, -1);
			PointToText.GetComponent<exSprite>().scale = new Vector2(2f, 2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 16);
			PointToText.parent = balloon;
			break;
		case 4:
			Arrow.parent = null;
			Arrow.position = new Vector3(5.35f, -12, -1);
			_arrowExSpriteAnimation.SetFrame("HowTo", 13);
			Arrow.parent = balloon;
			Shine.position = new Vector3(7.845f, -12.88f, 1);
			Shine.parent = balloon;
			PointToText.parent = null;
			PointToText.GetComponent<exSprite>().scale = new Vector2(1.5f, 1.5f);
			PointToText.position = new Vector3(4.8f, -10f, -1);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 18);
			PointToText.parent = balloon;
			break;
		case 5:
			balloon.position = new Vector3(5.53f, -3.4f, -1);
			_balloonExSpriteAnimation.SetFrame("HowTo", 2);
			Arrow.parent = null;
			DotLine.parent = null;
			PointToText.parent = null;
			OtherArrow1.parent = balloon;
			OtherArrow2.parent = balloon;
			OtherArrow3.parent = balloon;
			OtherArrow4.parent = balloon;
			StartCoroutine(AlphaInfoText(true));
			GoogleMainPage(3);
			break;
		case 6:
			balloon.position = new Vector3(5.53f, -2.8f, -2f);
			_balloonExSpriteAnimation.SetFrame("HowTo", 3);
			_balloonExSprite.scale = new Vector2(1.2f, 1.2f);
			Shine.position = new Vector3(3.5f, -7.5f, 2.5f);
			_ShineExSpriteAnimation.SetFrame("HowTo", 19);
			Shine.parent = balloon;
			OtherArrow1.parent = null;
			OtherArrow2.parent = null;
			OtherArrow3.parent = null;
			OtherArrow4.parent = null;
			StartCoroutine(AlphaInfoText(true));
			GoogleMainPage(4);
			break;
		case 7: 
			balloon.position = new Vector3(5.53f, -11.2f, -3f);
			_balloonExSpriteAnimation.SetFrame("HowTo", 4);
			OtherArrow5.parent = balloon;
			OtherArrow6.parent = balloon;
			StartCoroutine(AlphaInfoText(true));
			GoogleMainPage(5);
			break;
		case 9:
			OtherArrow5.parent = null;
			OtherArrow6.parent = null;
			balloon.position = new Vector3(5.53f, -6.93f, -2f);
			_balloonExSpriteAnimation.SetFrame("HowTo", 5);
			_balloonExSprite.scale = new Vector2(1, 1);
			Shine.GetComponent<exSprite>().scale = new Vector2(1.48f, 1.48f);
			Shine.position = new Vector3(0.77f, -15.65f, -5);
			_ShineExSpriteAnimation.SetFrame("HowTo", 22);
			Shine.parent = balloon;
			StartCoroutine(AlphaInfoText(true));
			GoogleMainPage(6);
			break;
		case 12:
			balloon.position = new Vector3(5.53f, -5.5f, -2);
			_balloonExSpriteAnimation.SetFrame("HowTo", 6);
			_balloonExSprite.scale = new Vector2(1.2f, 1.2f);
			Arrow.position = new Vector3(3.14f, -11.6f, -2f);
			_arrowExSpriteAnimation.SetFrame("HowTo", 12);
			Arrow.parent = balloon;
			Shine.parent = null;
			Shine.GetComponent<exSprite>().scale = new Vector2(1.1f, 1.1f);
			_ShineExSpriteAnimation.SetFrame("HowTo", 20);
			Shine.position = new Vector3(0.9f, -12.88f, 1);
			Shine.parent = balloon;
			PointToText.GetComponent<exSprite>().scale = new Vector2(1.5f, 1.5f);
			PointToText.position = new Vector3(6f, -9.8f, -2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 18);
			PointToText.parent = balloon;
			break;
		case 13:
			Shine.parent = null;
			Shine.position = new Vector3(10.24f, -15.68f, -1f);
			_ShineExSpriteAnimation.SetFrame("HowTo", 21);
			Shine.parent = balloon;
			Arrow.parent = null;
			Arrow.position = new Vector3(10.24f, -13.4f, -2);
			_arrowExSpriteAnimation.SetFrame("HowTo", 10);
			Arrow.parent = balloon;
			PointToText.parent = null;
			PointToText.GetComponent<exSprite>().scale = new Vector2(2f, 2f);
			PointToText.position = new Vector3(9.25f, -10.65f, -2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 17);
			PointToText.parent = balloon;
			break;
		case 14:
			Shine.parent = null;
			Shine.position = new Vector3(0.9f, -12.88f, 1);
			_ShineExSpriteAnimation.SetFrame("HowTo", 20);
			Shine.parent = balloon;
			Arrow.position = new Vector3(3.14f, -11.6f, -2f);
			_arrowExSpriteAnimation.SetFrame("HowTo", 12);
			Arrow.parent = balloon;
			PointToText.parent = null;
			PointToText.GetComponent<exSprite>().scale = new Vector2(1.5f, 1.5f);
			PointToText.position = new Vector3(6f, -9.8f, -2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 18);
			PointToText.parent = balloon;
			break;
		case 15:
			trash.SetFrame("Trash", 3);
			_ShineExSpriteAnimation.SetFrame("HowTo", 24);
			balloon.position = new Vector3(5.53f, -6.93f, -2f);
			_balloonExSpriteAnimation.SetFrame("HowTo", 7);
			Arrow.parent = null;
			PointToText.parent = null;
			StartCoroutine(AlphaInfoText(true));
			break;
		case 16:
			balloon.position = new Vector3(5.53f, -2.4f, -2);
			_balloonExSpriteAnimation.SetFrame("HowTo", 8);
			Arrow.position = new Vector3(4.58f, -13.35f, -2.2f);
			_arrowExSpriteAnimation.SetFrame("HowTo", 10);
			Arrow.parent = balloon;
			Shine.parent = null;
			Shine.GetComponent<exSprite>().scale = new Vector2(1.8f, 1.8f);
			Shine.position = new Vector3(4.58f, -15.82f, 1);
			_ShineExSpriteAnimation.SetFrame("HowTo", 23);
			Shine.parent = balloon;
			PointToText.position = new Vector3(4.58f, -10.95f, -2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 15);
			PointToText.parent = balloon;
			break;
		case 17:
			thisPlace.GetComponent<exSpriteAnimation>().SetFrame("SpaceSquare", 1);
			Arrow.parent = null;
			Arrow.position = new Vector3(6f, -6.5f, -2f);
			_arrowExSpriteAnimation.SetFrame("HowTo", 11);
			Arrow.parent = balloon;
			DotLine.position = new Vector3(8.5f, -6.5f, -2);
			DotLine.parent = balloon;
			Shine.parent = null;
			PointToText.parent = null;
			PointToText.position = new Vector3(2.2f, -6.7f, -2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 14);
			PointToText.parent = balloon;		
			break;
		case 18:
			Arrow.position = new Vector3(4.58f, -13.35f, -2);
			_arrowExSpriteAnimation.SetFrame("HowTo", 10);
			Arrow.parent = balloon;
			Shine.parent = null;
			Shine.position = new Vector3(4.58f, -15.82f, -0f);
			Shine.parent = balloon;
			PointToText.parent = null;
			PointToText.position = new Vector3(4.58f, -10.95f, -2f);
			_pointToTextExSpriteAnimation.SetFrame("HowTo", 15);
			PointToText.parent = balloon;
			break;
		case 19:
			Arrow.parent = null;
			DotLine.parent = null;
			Shine.parent = null;
			PointToText.parent = null;
			break;
		case 20:
			balloon.position = new Vector3(5.53f, -5.9f, -2);
			_balloonExSpriteAnimation.SetFrame("HowTo", 9);
			StartCoroutine(AlphaInfoText(true));
			break;
		// Steps 8 and 10 keep the balloon they have and wait for the next tap.
		default:
			StartCoroutine(AlphaInfoText(true));
			break;
		}
	}

	/// <summary>
	/// We assign shine effect
	/// </summary>
	/// <returns>The block.</returns>
	/// <param name="step">Step.</param>
	IEnumerator ShineBlock(int step) {
		if(step == 1) {
			_shineExTweenAlpha.Play(false);
			Shine.parent = null;
		}else if(step == 2) {
			// The starting shine stays until the tutorial reaches step 2 and is then destroyed.
			while(gStep < 2) {
				yield return new WaitForSeconds(0.1f);
			}
			parentShine.position = new Vector3(0,-100,0);
			Destroy(parentShine.gameObject);
		}else if(step == 3) {
			_shineExTweenAlpha.Play(true);
			Shine.parent = null;
			Shine.position = new Vector3(2.5f, -3.5f, 2.5f);
		}
	}

	/// <summary>
	/// When we add new message, we play alpha on Tap to Continue.
	/// </summary>
	/// <returns>The info text.</returns>
	/// <param name="play">If set to <c>true</c> play.</param>
	IEnumerator AlphaInfoText(bool play) {
		// Tap to continue shows 1.5 s after a balloon, and clicks are accepted only from that
		// point.
		if(play) {
			yield return new WaitForSeconds(1.5f);
			TapToContinue.Play(play);
			nextStep = true;
		}else{
			TapToContinue.Play(play);
		}
	}

	/// <summary>
	/// We add a message about event for Google Analytics.
	/// </summary>
	/// <param name="step">Step.</param>
	void GoogleMainPage(int step) {
		switch(step) { 
		case 1: googleMainPage = "/help_section_1"; break;
		case 2: googleMainPage = "/help_section_2"; break;
		case 3: googleMainPage = "/help_section_3"; break;
		case 4: googleMainPage = "/help_section_4"; break;
		case 5: googleMainPage = "/help_section_5"; break;
		case 6: googleMainPage = "/help_section_6"; break;
		default: break;
		}
	}
	
	/// <summary>
	/// Animation of Help window. When user click Esc or exit we calling next corresponding
	/// scene.
	/// </summary>
	/// <returns>The next scene.</returns>
	public IEnumerator LoadNextScene() {
		string nameScene = string.Empty;
		// From step 21 ExitFromHowTo is already loading the next scene, so nameScene stays empty.
		if(gStep < 21) {
			switch(Menu.resumeFromHelp) {
			case 1:
				nameScene = "Menu";
				break;
			case 2:
				nameScene = "Game";
				break;
			default:
				break;
			}
		}
		
		// Sets the fade to run 0 to 1 before the background is brought forward, so it covers the
		// scene before loading.
		backGround.GetComponent<ExTweenAlpha>().Reset();
		backGround.GetComponent<ExTweenAlpha>().from = 0f;
		backGround.GetComponent<ExTweenAlpha>().to = 1f;
		backGround.GetComponent<ExTweenAlpha>().Play(true);
		
		yield return new WaitForSeconds(0.02f);
		
		backGround.position = new Vector3(5.53f, -6.93f, -9);
		
		yield return new WaitForSeconds(3f);
		
		Application.LoadLevel(nameScene);
	}
}
