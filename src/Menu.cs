/*
 * Runs the main menu: on start it loads the save (or resets the statics on platform 1), and after
 * a delay it clears the cover background. Button numbers become sub-menu slides, background
 * colouring and scene loads. The static fields outlive scene loads, so other scenes such as the
 * tutorial read them. MoveMenu saves on every call.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{

    static public bool thisFistGame, continueGame, soundGame;
    static public int bestScore;
    static public int allScoreGameCenter;
    static public int resumeFromHelp;
    static public int axeCounter;

    private AudioSource secondAudioSource;
    public AudioClip clickButton;

    static public int swithHelp;
    public bool fistRun;

    public Transform BackgroundA;

    public bool useTweetSheet;

    public ExTweenPosition[] SubMenuTweenPosition = new ExTweenPosition[0];
    public ExTweenColor[] ColorizeObject = new ExTweenColor[0];

    private void Start()
    {
        secondAudioSource = GameObject.Find("SoundManager").GetComponent<AudioSource>();

        swithHelp = 0;

        SaveLoad.InitPath();

        // if this IOS then delete player pref
        if (SaveLoad.currentPlatform == 1)
        {
            // On platform 1 nothing is read from disk; the statics get defaults, with sound on and
            // the scores at zero.
            continueGame = false;
            GameMain.trashCounter = 0;
            soundGame = true;
            allScoreGameCenter = 0;
            GameMain.mainScore = 0;
        }
        else
        {
            // else create new save file if not exist
            SaveLoad.BinaryCreateNew();
            // BinaryCreateNew runs first, so a save exists to be loaded.
            SaveLoad.BinaryLoad();
        }
        
        StartCoroutine(StartGame());

    }

    private IEnumerator StartGame()
    {
        // After 1.1 seconds the cover is parked at (1000,1000,1000). Screen sleep is turned off
        // only while fistRun is still false.
        yield return new WaitForSeconds(1.1f);
        BackgroundA.position = new Vector3(1000, 1000, 1000);
        if (!fistRun)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            fistRun = true;
        }
    }

    /// <summary>
    /// Each call plays the click sound first. MoveMenu takes the sub-menu index, the tween
    /// direction and the scene to load (0 none, 1 Game, 2 HowTo). Numbers outside 1–9 only click.
    /// </summary>
    public void ButtonMesendger(int number)
    {
        secondAudioSource.PlayOneShot(clickButton);

        switch (number)
        {
            case 1://start game
                // The first start in a session goes to the tutorial with resumeFromHelp 2. Later
                // starts load Game, or with continueGame slide sub-menu 0 without loading.
                if (!thisFistGame)
                {
                    thisFistGame = true;
                    resumeFromHelp = 2;
                    StartCoroutine(MoveMenu(0, false, 2));
                }
                else
                {
                    if (!continueGame)
                    {
                        StartCoroutine(MoveMenu(1, false, 1));
                    }
                    else
                    {
                        StartCoroutine(MoveMenu(0, true, 0));
                        ColorizeBackground(true);
                    }
                }                
                break;

            case 2://go to players web
                StartCoroutine(MoveMenu(1, false, 1));
                break;

            case 3://delete player prefs and start game
                ColorizeBackground(false);
                StartCoroutine(MoveMenu(1, false, 1));
                // These are cleared after MoveMenu starts, but its save waits a second, so the
                // cleared values are saved.
                continueGame = false;
                GameMain.trashCounter = 0;
                break;

            case 4://return from webPlayer
                ColorizeBackground(false);
                StartCoroutine(MoveMenu(0, false, 0));
                break;

            case 5://start game after HowTo or first game
                thisFistGame = true;
                resumeFromHelp = 1;
                StartCoroutine(MoveMenu(1, false, 2));
                break;

            case 6://close web player and return to main menu
                ColorizeBackground(false);
                StartCoroutine(MoveMenu(1, false, 0));
                break;

            case 7://go to AngryFazan Web
                ColorizeBackground(true);
                StartCoroutine(MoveMenu(1, true, 0));
                break;

            case 8://go to settings
                ColorizeBackground(true);
                StartCoroutine(MoveMenu(2, true, 0));
                break;

            case 9://go back from settings
                ColorizeBackground(false);
                StartCoroutine(MoveMenu(2, false, 0));
                break;           

            default:
                break;
        }
    }

    /// <summary>
    /// For a non-zero loading, the cover moves to z -9 and plays its alpha tween for one second
    /// before the save and scene switch.
    /// </summary>
    private IEnumerator MoveMenu(int menu, bool direction, int loading)
    {
        SubMenuTweenPosition[menu].Play(direction);
        if (loading != 0)
        {
            BackgroundA.position = new Vector3(0, 0, -9);
            BackgroundA.GetComponent<ExTweenAlpha>().Play(false);
            yield return new WaitForSeconds(1);
        }
        SaveLoad.BinarySave();
        switch (loading)
        {
            case 1:
                Application.LoadLevel("Game");
                break;
            case 2:
                Application.LoadLevel("HowTo");
                break;
            default:
                break;
        }

    }

    // if ture then wiil be color, else - gray
    private void ColorizeBackground(bool colorize)
    {
        foreach (ExTweenColor currObject in ColorizeObject)
        {
            currObject.Play(colorize); 
        }
    }

}
