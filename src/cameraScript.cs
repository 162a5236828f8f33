/*
 * Sets the attached camera's viewport once at Start, keeping the target aspect between 600:1024
 * and 690:1024 with centered black bars.
 */
using UnityEngine;

[System.Serializable]
public class cameraScript : MonoBehaviour {
	
	void Start() {
		
		float targetWidth = Screen.width;
		float targetHeight = Screen.height;
		
		float realRatio = targetWidth / targetHeight;
		
		float acceptMaxWidth = 690;
		float acceptMinWidth = 600;
		
		float acceptMinHeight = 1024;
		float acceptMaxHeight = 1024;
		
		float mScreenWidth = acceptMaxHeight * realRatio;
		float mScreenHeight = acceptMaxWidth / realRatio;
		
		if(mScreenWidth > acceptMaxWidth)
			mScreenWidth = acceptMaxWidth;
		
		if(mScreenWidth < acceptMinWidth)
			mScreenWidth = acceptMinWidth;
		
		// Both height limits are 1024, so the height always ends at 1024 and only the width clamp
		// sets the target ratio.
		if(mScreenHeight > acceptMaxHeight)
			mScreenHeight = acceptMaxHeight;
		
		if(mScreenHeight < acceptMinHeight)
			mScreenHeight = acceptMinHeight;
		
		float footerRatio = mScreenWidth / mScreenHeight;
		
		float scaleRatio = realRatio / footerRatio;
		
		Camera camera = GetComponent<Camera>();
		
		Rect rect = new Rect();
		
		// For example, 1080x1920 gives width 576, clamped to 600, and scale 0.96, so the height is
		// 0.96 at y 0.02.
		if ( scaleRatio < 1f)
		{
			// the normalized width and height of the viewport rectangle
			rect = camera.rect;
			rect.width = 1.0f;
			rect.height = scaleRatio;
			rect.x = 0;
			rect.y = (1f - scaleRatio) / 2f;
			camera.rect = rect;
		}
		else
		{
			// For example, 1536x2048 gives scale 1.113, so the width is 0.898 at x 0.051.
			float rx = 1.0f / scaleRatio;
			
			// the normalized width and height of the viewport rectangle
			rect = camera.rect;
			rect.width = rx;
			
			rect.height = 1.0f;
			rect.x = (1f - rx) / 2;
			rect.y = 0.0f;
			camera.rect = rect;
			
		}
	}
	
	void Main() {
	}
	
}
