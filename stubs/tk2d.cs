// Stand-in for 2D Toolkit (tk2d): sprites and text meshes, each drawn by the Renderer it requires. A
// sprite keeps its own list of sprite names in place of a sprite collection.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int spriteId;
	public List<string> spriteNames = new List<string>();

	// A name that is not in the list gives the first sprite.
	public int GetSpriteIdByName(string spriteName)
	{
		return System.Math.Max(0, spriteNames.IndexOf(spriteName));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
