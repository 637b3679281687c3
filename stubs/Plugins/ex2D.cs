// Stand-in for the ex2D sprite plug-in: the components hold what the game sets and reads (text,
// colours, sizes, clip height, the current animation); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;

	public exSpriteAnimation spanim { get { return GetComponent<exSpriteAnimation>(); } }
}

public class exSpriteFont : MonoBehaviour
{
	public string text = string.Empty;
	public Color topColor = Color.white;
	public Color botColor = Color.white;
}

public class exSpriteAnimClip : Object
{
}

public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public string playing;

	public void Play(string name) { playing = name; }
	public void Stop() { playing = null; }
}

public class exSoftClip : MonoBehaviour
{
	public float width;
	public float height;

	// Clipping is drawing: nothing to gather here.
	public void UpdateClipList() { }
}
