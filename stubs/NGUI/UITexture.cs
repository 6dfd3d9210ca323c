// Replacement of the NGUI members the game calls: UITexture (a widget showing a texture).
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
