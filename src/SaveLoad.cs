using UnityEngine;
using System.IO;

/// <summary>
/// The save file: 199 lines kept through BinarySaver. Lines 0..30 are SaveLoad's own values, 31..54
/// the tray and 55..198 the field, as GameMain.EditTXTFile and GameMain.LoadLevel use them.
/// </summary>
public static class SaveLoad {
	
	public static string[] stroka = new string[199];
	/// <summary>
	/// 1 iPhone, 2 Android, 3 OS X, 0 any other platform.
	/// </summary>
	public static int currentPlatform;
	private static string path;
	
	public static void InitPath(){
		switch(Application.platform){
			case RuntimePlatform.IPhonePlayer:
				currentPlatform = 1;
				break;
			case RuntimePlatform.Android:
				currentPlatform = 2;
				break;
			case RuntimePlatform.OSXPlayer:
				currentPlatform = 3;
				break;
			default:
				currentPlatform = 0;
				break;
		}
		path = Path.Combine(Application.persistentDataPath, "save" + currentPlatform + ".dat");
	}
	
	// Writes a new save when there is none: sound on, everything else zero or false, no free axes.
	public static void BinaryCreateNew(){
		if(File.Exists(path)){
			return;
		}
		Menu.thisFistGame = false;
		Menu.continueGame = false;
		Menu.soundGame = true;
		Menu.bestScore = 0;
		Menu.allScoreGameCenter = 0;
		Menu.axeCounter = 0;
		GameMain.trashCounter = 0;
		GameMain.mainScore = 0;
		for(int i = 0; i < stroka.Length; i++){
			stroka[i] = string.Empty;
		}
		BinarySave();
	}
	
	public static void BinaryLoad(){
		string[] locLines = BinarySaver.Load(path) as string[];
		if(locLines == null){
			return;
		}
		stroka = locLines;
		Menu.thisFistGame = bool.Parse(stroka[0]);
		Menu.continueGame = bool.Parse(stroka[1]);
		Menu.soundGame = bool.Parse(stroka[2]);
		Menu.bestScore = int.Parse(stroka[3]);
		Menu.allScoreGameCenter = int.Parse(stroka[4]);
		Menu.axeCounter = int.Parse(stroka[5]);
		GameMain.trashCounter = int.Parse(stroka[6]);
		GameMain.mainScore = int.Parse(stroka[7]);
	}
	
	public static void BinarySave(){
		stroka[0] = string.Empty + Menu.thisFistGame;
		stroka[1] = string.Empty + Menu.continueGame;
		stroka[2] = string.Empty + Menu.soundGame;
		stroka[3] = string.Empty + Menu.bestScore;
		stroka[4] = string.Empty + Menu.allScoreGameCenter;
		stroka[5] = string.Empty + Menu.axeCounter;
		stroka[6] = string.Empty + GameMain.trashCounter;
		stroka[7] = string.Empty + GameMain.mainScore;
		BinarySaver.Save(stroka, path);
	}
}
