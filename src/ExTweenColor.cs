using UnityEngine;

/// <summary>
/// Changes the colour of the object's exSprite or exSpriteFont, as the dimming behind the panels.
/// </summary>
public class ExTweenColor : ExTween {
	
	public Color from = Color.white;
	public Color to = Color.white;
	
	protected override void Apply(float t){
		Color locColor = new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		SetColors(oldColor => locColor);
	}
}
