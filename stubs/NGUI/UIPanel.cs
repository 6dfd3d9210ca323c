// Replacement of the NGUI members the game calls: UIPanel (clip rectangle, clip offset and alpha of a scroll area).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float clipX, clipY, clipWidth, clipHeight;
    public Vector2 clipOffset;
    float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public void SetRect(float x, float y, float width, float height)
    {
        clipX = x; clipY = y; clipWidth = width; clipHeight = height;
    }
}
