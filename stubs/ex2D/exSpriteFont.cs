// Stand-in for ex2D's exSpriteFont: a text label with its two gradient colours (nothing is drawn).
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text = string.Empty;
	public Color topColor = Color.white;
	public Color botColor = Color.white;
}
