/*
 * Wires the two tutorial-screen buttons to an exit handler and a sound handler, and picks the exit
 * button's sprite frames from the static Menu.resumeFromHelp. Each handler logs to analytics with
 * names held by the HowTo script before acting.
 */
using UnityEngine;

public class HowtoButtonListener : MonoBehaviour
{

    public HowTo HowtoScript;
    public Button[] button = new Button[0];

    void Start()
    {
        button[0].onClick += buttonExit;
        button[1].onClick += buttonSound;

        // Menu stores 2 here when the tutorial opens on the first start and 1 for button action 5,
        // so only 1 selects frames 6 and 7.
        if (Menu.resumeFromHelp != 1)
        {
            button[0].index1 = 8;
            button[0].index2 = 9;
            button[0].GetComponent<exSpriteAnimation>().SetFrame("AllButton", 8);
        }
        else
        {
            button[0].index1 = 6;
            button[0].index2 = 7;
            button[0].GetComponent<exSpriteAnimation>().SetFrame("AllButton", 6);
        }
             
        button[1].ChangeIsCheck(Menu.soundGame);
    }

    void buttonExit(object sender, System.EventArgs e)
    {
        Google.analytics.logPageView(HowtoScript.googleMainPage);
        Google.analytics.logEvent(HowtoScript.googlePageEvent, HowtoScript.googlePageEvent, "Exit_button");
        // Started by name, so LoadNextScene runs as a coroutine owned by the HowTo component.
        HowtoScript.StartCoroutine("LoadNextScene");
    }

    void buttonSound(object sender, System.EventArgs e)
    {
        Google.analytics.logPageView(HowtoScript.googleMainPage);
        Google.analytics.logEvent(HowtoScript.googlePageEvent, HowtoScript.googlePageEvent, "Sound_button");
        GameObject.Find("SoundManager").GetComponent<SoundManager>().SendMessage("SwitchSound");
        // Saved at once: the Menu reloads the save when the tutorial leaves for it.
        SaveLoad.BinarySave();
    }

}
