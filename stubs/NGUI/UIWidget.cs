// Replacement of the NGUI members the game calls: UIWidget, the base of sprites, labels and textures (size, colour, alpha, depth).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }
}
