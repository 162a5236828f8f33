using System;
using UnityEngine;

/// <summary>
/// Fps Counter.
/// </summary>
public class FpsCounter : MonoBehaviour {
    /// <summary>
    /// Fps update interval in seconds.
    /// </summary>
    public static float UpdateInterval = 1;

    /// <summary>
    /// Fps Struct.
    /// </summary>
    private class FpsStruct {
      public float  lastTime;
      public int    frames;
      public double fps;
    }

    /// <summary>
    /// Real Fps
    /// </summary>
   private readonly FpsStruct _realFps = new FpsStruct();

   /// <summary>
   /// Static, so every counter's Start overwrites it. Update throws unless this object has a
   /// TextMesh.
   /// </summary>
   public static TextMesh fpsText;

    private void Start() {
		fpsText = transform.GetComponent<TextMesh>();
        _realFps.lastTime = Time.realtimeSinceStartup; //start fps timer
    }

    /// <summary>
    /// Update Fps every frame.
    /// </summary>
    private void Update() {
        Update(_realFps);

        fpsText.text = String.Format("FPS = {0:f2}", _realFps.fps); //update ui
    }


    /// <summary>
    /// Update the specified fps.
    /// </summary>
    /// <param name='fps'>Fps.</param>
    private static void Update(FpsStruct fps) {
        fps.frames++; //add one to frame count

        // Real time ignores Time.timeScale, so pausing the game does not freeze the reading.
        float timeNow = Time.realtimeSinceStartup;

        //check that the update interval went by
        if (timeNow > fps.lastTime + UpdateInterval) 
        {
            // This is the average over the whole interval. For example, 55 frames in 1.1 s gives
            // 50. It reads 0 until the first interval ends.
            fps.fps = fps.frames/(timeNow-fps.lastTime); //this is the formula for calculating our actual fps, it's the number of frames divided by the time it took to achieve them. 
            fps.frames = 0; //set frames to 0
            fps.lastTime = timeNow; //restart the timer
        }
    }
}
