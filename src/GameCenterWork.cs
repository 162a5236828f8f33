using UnityEngine;

/// <summary>
/// On GameMain's object and disabled until GameMain enables it after a Game Center sign-in; reports
/// the total and the best score when GameMain raises its events.
/// </summary>
public class GameCenterWork : MonoBehaviour {
	
	public string allScoreBoard = "allScore";
	public string topScoreBoard = "topScore";
	
	void Start(){
		GameMain.updateAllScore += ReportAllScore;
		GameMain.updateTopScore += ReportTopScore;
	}
	
	void OnDestroy(){
		GameMain.updateAllScore -= ReportAllScore;
		GameMain.updateTopScore -= ReportTopScore;
	}
	
	private void ReportAllScore(){
		Social.ReportScore(Menu.allScoreGameCenter, allScoreBoard, success => Debug.Log("All score reported: " + success));
	}
	
	private void ReportTopScore(){
		Social.ReportScore(Menu.bestScore, topScoreBoard, success => Debug.Log("Top score reported: " + success));
	}
}
