using UnityEngine;

/// <summary>
/// Scales the object's exSprite, as a cleared block shrinks.
/// </summary>
public class ExTweenScale : ExTween {
	
	public Vector2 from = new Vector2(1, 1);
	public Vector2 to = new Vector2(0, 0);
	
	protected override void Apply(float t){
		GetComponent<exSprite>().scale = new Vector2(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t));
	}
}
