// Stand-in for Unity's AudioSource, AudioClip, Renderer, Material and TextMesh (no sound, no renderer).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public bool mute;
		// The clips played, for the host to read.
		public List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) { if (!mute) played.Add(clip); }
	}

	public sealed class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out Vector2 offset) ? offset : new Vector2(); }
	}

	public sealed class Renderer : Component
	{
		public Material material = new Material();
	}

	public sealed class TextMesh : Component
	{
		public string text;
	}
}
