/*
 * Drags this object across a plane with the mouse. A press on the rope's sphere collider starts a
 * drag that lasts until the button is released. Each frame during the drag, the object moves by
 * the change in the cursor's hit point on the plane. The gizmo draws a line from the camera to the
 * latest hit.
 */
using UnityEngine;

public class RopeController : MonoBehaviour {
    public SphereCollider ropeCollider;
    public Collider planeCollider;
    Ray mouseRay;
    bool cached;
    Vector3 pos = Vector3.zero;
    Vector3 prevPos = Vector3.zero;

    void Start() {

    }

    // Update is called once per frame
    void Update() {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        this.mouseRay = mouseRay;
        RaycastHit hit;
        Vector3 diff = Vector3.zero;
        if(Input.GetMouseButton(0)) {
            if(ropeCollider.Raycast(mouseRay, out hit, 100.0f)) {
                diff = hit.point - transform.position;
                cached = true;
            }
        }
        if(Input.GetMouseButtonUp(0)) {
            cached = false;
            // A zero pos means no previous sample, so the next drag frame only records a point.
            prevPos = Vector3.zero;
            pos = Vector3.zero;
        }
        if(cached) {
            if(planeCollider.Raycast(mouseRay, out hit, 100.0f)) {
                prevPos = pos;
                pos = hit.point;
                if(prevPos != Vector3.zero) {
                    // Moving by the hit delta keeps the grab offset, e.g. hits at (1,0,2) then
                    // (1.5,0,2) shift the object 0.5 on x.
                    this.transform.position += pos - prevPos;
                }
            }
        }
    }
    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(Camera.main.transform.position, pos);
    }
}
