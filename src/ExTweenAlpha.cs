using UnityEngine;

/// <summary>
/// Fades the alpha of the object's exSprite or exSpriteFont.
/// </summary>
public class ExTweenAlpha : ExTween {
	
	public float from = 1;
	public float to = 0;
	
	protected override void Apply(float t){
		float alpha = Mathf.Lerp(from, to, t);
		SetColors(locColor => new Color(locColor.r, locColor.g, locColor.b, alpha));
	}
}
