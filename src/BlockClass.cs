using UnityEngine;

/// <summary>
/// One field cell or tray quarter: its colour, direction and block object. Colour 0 and direction 0
/// mean an empty cell.
/// </summary>
public class BlockClass : ScriptableObject {
	
	private GameObject blockObject;
	private exSprite blockSprite;
	private GameObject spriteObject;
	private int direction = 0;
	private int color = 0;
	private int oldColor = 0;
	
	/// <summary>
	/// A null prefab gives an empty cell: an object with an exSprite that shows nothing. The object
	/// held before is not destroyed here.
	/// </summary>
	public void BlockCreateObject(int id, GameObject prefab, Vector3 position){
		if(prefab == null){
			blockObject = new GameObject(string.Empty + id);
			blockObject.AddComponent<exSprite>();
			blockObject.transform.position = position;
		}else{
			blockObject = Instantiate(prefab, position, Quaternion.identity) as GameObject;
			blockObject.name = string.Empty + id;
		}
	}
	
	public GameObject BlockGetObject(){
		return blockObject;
	}
	
	public void BlockSetObject(GameObject obj){
		blockObject = obj;
	}
	
	// Takes obj over, parents it and places it.
	public void BlockSetObjectFull(GameObject obj, Vector3 position, Transform parent){
		blockObject = obj;
		blockObject.transform.parent = parent;
		blockObject.transform.position = position;
	}
	
	public void BlockSetDirection(int locDirection){
		direction = locDirection;
	}
	
	public int BlockGetDirection(){
		return direction;
	}
	
	public void BlockSetColor(int locColor){
		oldColor = color;
		color = locColor;
	}
	
	public int BlockGetColor(){
		return color;
	}
	
	// The colour before the last BlockSetColor.
	public int BlockGetOldColor(){
		return oldColor;
	}
	
	public void SetExSpriteOnBlock(){
		spriteObject = blockObject;
		blockSprite = blockObject.GetComponent<exSprite>();
	}
	
	// The block object's exSprite, taken again when the object changed; null without a live object.
	public exSprite GetExSpriteOnBlock(){
		if(blockObject == null){
			return null;
		}
		if(!ReferenceEquals(spriteObject, blockObject)){
			SetExSpriteOnBlock();
		}
		return blockSprite;
	}
	
	// Copies this block's sprite tint and scale onto the target's exSprite.
	public void CopyBlocksParameters(Transform target){
		exSprite locSprite = GetExSpriteOnBlock();
		if(locSprite == null){
			return;
		}
		exSprite targetSprite = target.GetComponent<exSprite>();
		targetSprite.color = locSprite.color;
		targetSprite.scale = locSprite.scale;
	}
}
