using UnityEngine;

/// <summary>
/// Fades the alpha of the object's exSprite or exSpriteFont.
/// </summary>
public class ExTweenAlpha : ExTween {
	
	public float from = 1;
	public float to = 0;
	
	protected override void Apply(float t){
		float alpha = Mathf.Lerp(from, to, t);
		exSprite locSprite = GetComponent<exSprite>();
		if(locSprite != null){
			locSprite.color = new Color(locSprite.color.r, locSprite.color.g, locSprite.color.b, alpha);
		}
		exSpriteFont locFont = GetComponent<exSpriteFont>();
		if(locFont != null){
			locFont.topColor = new Color(locFont.topColor.r, locFont.topColor.g, locFont.topColor.b, alpha);
			locFont.botColor = new Color(locFont.botColor.r, locFont.botColor.g, locFont.botColor.b, alpha);
		}
	}
}
