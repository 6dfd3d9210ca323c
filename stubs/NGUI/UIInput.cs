// Replacement of the NGUI members the game calls: UIInput (a text field whose text is its value).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }

    public string text { get { return value; } }
}
