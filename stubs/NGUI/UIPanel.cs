// Replacement of the NGUI members the game calls: UIPanel (clip rectangle and clip offset of a scroll area).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float clipX, clipY, clipWidth, clipHeight;
    public Vector2 clipOffset;

    public void SetRect(float x, float y, float width, float height)
    {
        clipX = x; clipY = y; clipWidth = width; clipHeight = height;
    }
}
