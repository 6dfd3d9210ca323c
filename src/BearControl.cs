/*
 * Lets the player drag the bear over a plane with the mouse and throw it on release. Update turns
 * the Rigidbody's gravity off while the button is held over the bear, and back on at release.
 * FixedUpdate uses that flag: while dragging it places the bear under the cursor and stores each
 * step's displacement in v, and after release it keeps adding v until a collision zeroes it.
 */
using UnityEngine;

public class BearControl : MonoBehaviour {
    public CapsuleCollider bearCollider;
    public Collider planeCollider;
    public Collider terrianCollider;
    private void Start() {
        prevPos = bearCollider.transform.position;
    }
    private Vector3 prevPos;
    private bool cached;
    Vector3 v = Vector3.zero;
    float g = -5;
    private void FixedUpdate() {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        var rigidBody = GetComponent<Rigidbody>();
        if (rigidBody.useGravity == true) {
            // The throw moves by v once per fixed step, so its speed scales with the fixed
            // timestep.
            bearCollider.transform.position += v;
        }
        else {
            v = Vector3.zero;
            RaycastHit hit;
            if (planeCollider.Raycast(mouseRay, out hit, 100.0f)) {
                Vector3 pos = hit.point;
                // Clamps the height from below, e.g. a hit at y = -0.1 becomes -0.04.
                pos.y = pos.y < -0.04f ? -0.04f : pos.y;
                bearCollider.transform.position = pos;
                // This step's displacement becomes the throw velocity once the button is released.
                v = bearCollider.transform.position - prevPos;
            }
        }
        prevPos = bearCollider.transform.position;
    }
    // Update is called once per frame
    void Update() {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        var rigidBody = GetComponent<Rigidbody>();
        if (Input.GetMouseButton(0)) {
            RaycastHit hit;
            if (bearCollider.Raycast(mouseRay, out hit, 100.0f)) {
                cached = true;
                rigidBody.useGravity = false;
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            cached = false;
            rigidBody.useGravity = true;
        }
    }
    public void ButtonDown() {
        Application.LoadLevel(0);
    }
    public void OnCollisionEnter(Collision other) {
        v = Vector3.zero;
    }
    public void OnCollisionStay(Collision other) {
        v = Vector3.zero;
    }
}
