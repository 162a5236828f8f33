using UnityEngine;

/// <summary>
/// A MouseInteractive button: a press shows frame index2 of clip "AllButton" and the release index1;
/// a click sends ButtonMesendger with its number to the target object. A check button shows index1
/// when checked and index2 when not, and a click flips it. Disabled, it does nothing.
/// </summary>
public class Button : MouseInteractive {
	
	public int index1 = 0;
	public int index2 = 1;
	public int number = 0;
	public GameObject target;
	public bool checkButton = false;
	private bool isCheck = true;
	
	protected override void Start(){
		base.Start();
		onMouseDown += ButtonDown;
		onMouseUp += ButtonUp;
		onMouseOut += ButtonUp;
		onClick += ButtonClick;
	}
	
	public void ChangeIsCheck(bool check){
		isCheck = check;
		GetComponent<exSpriteAnimation>().SetFrame("AllButton", isCheck ? index1 : index2);
	}
	
	private void ButtonDown(object sender, System.EventArgs e){
		if(!checkButton){
			GetComponent<exSpriteAnimation>().SetFrame("AllButton", index2);
		}
	}
	
	private void ButtonUp(object sender, System.EventArgs e){
		if(!checkButton){
			GetComponent<exSpriteAnimation>().SetFrame("AllButton", index1);
		}
	}
	
	private void ButtonClick(object sender, System.EventArgs e){
		if(checkButton){
			ChangeIsCheck(!isCheck);
		}
		if(target != null){
			target.SendMessage("ButtonMesendger", number);
		}
	}
}
