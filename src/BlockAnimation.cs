using UnityEngine;

/// <summary>
/// Small marks on a block object; both take an empty cell's object as well.
/// </summary>
public static class BlockAnimation {
	
	// Turns the block to its direction's angle: 1 up, 2 down, 3 right, 4 left; 0 keeps the angle.
	public static void ftAnimationTurnBlock(this GameObject locBlock, int direction){
		switch(direction){
			case 1:
				locBlock.transform.eulerAngles = new Vector3(0, 0, 0);
				break;
			case 2:
				locBlock.transform.eulerAngles = new Vector3(0, 0, 180);
				break;
			case 3:
				locBlock.transform.eulerAngles = new Vector3(0, 0, -90);
				break;
			case 4:
				locBlock.transform.eulerAngles = new Vector3(0, 0, 90);
				break;
		}
	}
	
	// Marks a block that is about to be cleared by making it a little larger.
	public static void ftAnimationClearBlock(this GameObject locBlock){
		exSprite locSprite = locBlock.GetComponent<exSprite>();
		if(locSprite != null){
			locSprite.scale = new Vector2(1.2f, 1.2f);
		}
	}
}
