// Replacement of the NGUI members the game calls: UILabel (text and gradient of a widget).
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public bool applyGradient = true;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
}
