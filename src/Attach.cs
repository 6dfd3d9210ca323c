/*
 * Moves the bear to the rope end plus the offset each frame, after all Update calls.
 */
using UnityEngine;

public class Attach : MonoBehaviour {
    public Transform ropeEnd;
    public Transform bear;
    public Vector3 offset;

    void LateUpdate() {
        bear.position = ropeEnd.position + offset;
    }
}
