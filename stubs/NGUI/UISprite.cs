// Replacement of the NGUI members the game calls: UISprite (sprite name and fill amount of a widget).
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName = "";
    float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }
}
