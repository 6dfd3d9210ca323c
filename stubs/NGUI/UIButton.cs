// Replacement of the NGUI members the game calls: UIButton (the normal sprite name; the game also sets the component's enabled flag).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
}
