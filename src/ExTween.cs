using UnityEngine;

/// <summary>
/// Timing shared by the ExTween components: Play runs toward "to" and Play(false) back toward
/// "from", over duration seconds for the whole way, starting from where the tween stands.
/// </summary>
public abstract class ExTween : MonoBehaviour {
	
	public float duration = 1.0f;
	private float position = 0;
	private float target = 0;
	private float lastTime;
	private bool playing = false;
	
	public void Play(){
		Play(true);
	}
	
	public void Play(bool forward){
		target = forward ? 1 : 0;
		lastTime = Time.time;
		playing = true;
	}
	
	// Stops the tween and shows its "from" value.
	public void Reset(){
		playing = false;
		position = 0;
		Apply(position);
	}
	
	void Update(){
		if(!playing){
			return;
		}
		float step = duration > 0 ? (Time.time - lastTime) / duration : 1;
		lastTime = Time.time;
		if(Mathf.Abs(target - position) <= step){
			position = target;
			playing = false;
		}else{
			position += target > position ? step : -step;
		}
		Apply(position);
	}
	
	// Shows the value at part t of the way from "from" to "to".
	protected abstract void Apply(float t);
	
	// Changes the colours of the object's exSprite or exSpriteFont.
	protected void SetColors(System.Func<Color, Color> change){
		exSprite locSprite = GetComponent<exSprite>();
		if(locSprite != null){
			locSprite.color = change(locSprite.color);
		}
		exSpriteFont locFont = GetComponent<exSpriteFont>();
		if(locFont != null){
			locFont.topColor = change(locFont.topColor);
			locFont.botColor = change(locFont.botColor);
		}
	}
}
