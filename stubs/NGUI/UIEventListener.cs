// Replacement of the NGUI members the game calls: UIEventListener (a per-object press callback fed by the OnPress message).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
}
