/*
 * Drives a character from input. Jump and the 1 and 2 keys set Animator parameters, and Q and E
 * spin the wind object. The movement axes turn the character and move it along its facing, and the
 * wind object is moved by the same displacement. Action is set back to 0 once the animator reaches
 * a state tagged spActions, so one key press triggers one action.
 */
using UnityEngine;

public class BodyController : MonoBehaviour {
    public Transform windObj;
    Animator animator;
    Vector3 velocity;
    Rigidbody rig;
    // Start is called before the first frame update
    void Start() {
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody>();
    }
    public float MoveSpeed = 5F;
    // Update is called once per frame
    void Update() {
        if (animator == null) {
            return;
        }

        if (Input.GetButton("Jump")) {
            animator.SetBool("Jump", true);
        }
        else {
            animator.SetBool("Jump", false);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            animator.SetInteger("Action", 1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            animator.SetInteger("Action", 2);
        }

        if (Input.GetKey(KeyCode.Q)) {
            windObj.Rotate(Vector3.up, 1.0f);
        }

        if (Input.GetKey(KeyCode.E)) {
            windObj.Rotate(Vector3.up, -1.0f);
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("spActions")) {
            animator.SetInteger("Action", 0);
        }
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        // Stick magnitude is capped at 1, e.g. x = 1, z = 1 gives 1.414, clamped to 1, so
        // diagonals are no faster.
        float blend = Mathf.Sqrt(x * x + z * z);
        if (blend > 1.0f) {
            blend = 1.0f;
        }
        animator.SetFloat("Speed", blend);
        if (blend > 0.1f) {
            rig.useGravity = true;
            velocity = new Vector3(0f, 0f, blend);
            // Atan covers only ±90°, so z < 0 subtracts 180°, e.g. x = 0, z = -1 gives -180,
            // facing backward; z = 0 makes x/z infinite and atan returns ±90°.
            float angle = Mathf.Atan(x / z);
            angle = angle * Mathf.Rad2Deg;
            if (z < 0) {
                angle -= 180;
            }

            // Eases toward the target heading, moving a fraction of 10 times deltaTime per frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0, angle, 0)), Time.deltaTime * 10f);

            // Local forward, scaled by blend, is turned into world space before it is scaled by
            // speed and frame time.
            velocity = this.transform.TransformDirection(velocity);
            velocity *= MoveSpeed * Time.deltaTime;
            transform.position += velocity;
            windObj.position += velocity;
        }
    }
    public void ButtonDown() {
        Application.LoadLevel(0);
    }
}
