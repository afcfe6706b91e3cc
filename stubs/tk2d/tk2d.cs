// Stand-in for the 2D Toolkit plug-in: sprites with a colour, text meshes that show what was committed, the asset platform.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	/// <summary>The text the screen shows: the last one committed.</summary>
	public string shownText { get; private set; } = "";

	public void Commit()
	{
		shownText = text;
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public static class tk2dSystem
{
	/// <summary>The asset platform ("1x", "2x") that sprites load at.</summary>
	public static string CurrentPlatform { get; set; } = "";
}
