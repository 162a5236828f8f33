using UnityEngine;

/// <summary>
/// On the object named SoundManager, beside the AudioSource that plays the game's sounds.
/// </summary>
public class SoundManager : MonoBehaviour {
	
	void Start(){
		GetComponent<AudioSource>().mute = !Menu.soundGame;
	}
	
	// Sent as a message by the sound buttons.
	void SwitchSound(){
		Menu.soundGame = !Menu.soundGame;
		GetComponent<AudioSource>().mute = !Menu.soundGame;
	}
}
