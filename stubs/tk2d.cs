// Stand-in for 2D Toolkit (tk2d): sprites, clipped sprites, text meshes and the tk2d camera keep
// their text, colours, flip, clip and zoom values; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public bool FlipY;
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Vector2 clipTopRight = new Vector2(1, 1);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
}

public class tk2dCamera : MonoBehaviour {
	public float ZoomFactor = 1f;
	public bool forceResolutionInEditor;
}
