// Stand-in for 2D Toolkit's sprite and text components: they hold what the code sets (sprite name, colour, clip, text).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public string spriteName;

    // There is no sprite collection here: any non-empty name is taken.
    public bool SetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + name);
            return false;
        }
        spriteName = name;
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipTopRight = new Vector2(1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1f, 1f, 1f, 1f);
}
