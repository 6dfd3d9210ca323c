// Replacement of the NGUI members the game calls: UIEventListener (per-object click, press and select callbacks fed by the engine's messages).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
}
