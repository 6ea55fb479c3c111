// Stand-in for the NGUI widgets the scripts use (UILabel, UISprite): plain components that hold
// what they would show. It is not NGUI.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public float fillAmount = 1f;
}
