// Stand-in for ex2D's exSprite: tint, scale, bounds and the atlas frame it shows (nothing is drawn).
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 scale = new Vector2(1, 1);
	public float width = 1, height = 1;
	// Null until SetSprite gives the sprite a frame.
	public exAtlas.Element sprite;

	// Around the object's position.
	public Rect boundingRect
	{
		get { return new Rect(-width * scale.x / 2, -height * scale.y / 2, width * scale.x, height * scale.y); }
	}

	public void SetSprite(exAtlas atlas, int index, bool useAtlasSize = true)
	{
		sprite = new exAtlas.Element { atlas = atlas, index = index };
	}
}
