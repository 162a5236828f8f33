using UnityEngine;

/// <summary>
/// Moves the object between two positions, as the menu panels slide in and out.
/// </summary>
public class ExTweenPosition : ExTween {
	
	public Vector3 from;
	public Vector3 to;
	
	protected override void Apply(float t){
		transform.position = Vector3.Lerp(from, to, t);
	}
}
