using UnityEngine;

/// <summary>
/// Signs in to Game Center when the menu starts; GameMain reads gameCenterOn.
/// </summary>
public class MenuButtonListener : MonoBehaviour {
	
	static public bool gameCenterOn;
	
	void Start(){
		Social.localUser.Authenticate(success => gameCenterOn = success);
	}
}
