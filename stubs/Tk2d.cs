// Stand-in for the 2D Toolkit sprites and text meshes the scripts use: plain components that hold
// what they would draw. It is not 2D Toolkit.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public void Commit() { }
}

public class tk2dSlicedSprite : MonoBehaviour
{
    public Vector2 dimensions;
}

public class tk2dClippedSprite : MonoBehaviour
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}
