// Stand-in for ex2D's exSpriteAnimation: the clip and frame shown, and whether a clip plays.
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	public string clip;
	public int frame;
	public bool playing;

	public void SetFrame(string clipName, int frameIndex)
	{
		clip = clipName;
		frame = frameIndex;
	}

	public void Play(string clipName)
	{
		SetFrame(clipName, 0);
		playing = true;
	}

	public void Stop() { playing = false; }
}
