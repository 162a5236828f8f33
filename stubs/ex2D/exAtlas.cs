// Stand-in for ex2D's exAtlas: a named atlas; the pictures are blank placeholders.
public class exAtlas : UnityEngine.Object
{
	// One frame of an atlas, as a sprite shows it.
	public sealed class Element
	{
		public exAtlas atlas;
		public int index;
	}

	public exAtlas(string name) { this.name = name; }
}
