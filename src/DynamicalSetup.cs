/*
 * Builds a hair-physics setup once, on the first Update, because a null manager acts as the guard.
 * It adds a bone manager to this object and makes the HairTest-tagged object a bone root with its
 * own stiffness, air friction and radius. It freezes the bone named hairPlait_L. It registers a
 * sphere collider on the Sphere-tagged object as a global collider and adds a wind zone to the
 * Wind-tagged object.
 */
using UnityEngine;

public class DynamicalSetup : MonoBehaviour {
    MelroNex.PhysicalBoneManager manager;
    MelroNex.PhysicalBone hairRoot;
    MelroNex.BoneAttribute attribute;
    GameObject sphere;
    SphereCollider sphereCollider;
    GameObject wind;
    MelroNex.PhysicalBoneCollider spherePhyCollider;
    // Start is called before the first frame update
    void Start() {

    }
    // Update is called once per frame
    void Update() {
        if(manager == null) {
            manager = gameObject.AddComponent<MelroNex.PhysicalBoneManager>();
            hairRoot = GameObject.FindGameObjectWithTag("HairTest").AddComponent<MelroNex.PhysicalBone>();
            hairRoot.Initialize();
            manager.addBoneRoot(hairRoot);
            hairRoot.stiffness = 10.0f;
            hairRoot.airFriction = 14.0f;
            hairRoot.radius = 0.04f;
            attribute = hairRoot.getBoneAttribute("hairPlait_L");
            // With no stored attribute, a default one is created so the freeze can still be set.
            if(attribute == null) {
                attribute = new MelroNex.BoneAttribute();
            }
            attribute.freezed = true;
            hairRoot.setBoneAttribute("hairPlait_L", attribute);

            sphere = GameObject.FindGameObjectWithTag("Sphere");
            sphereCollider = sphere.AddComponent<SphereCollider>();
            sphereCollider.radius = 0.5f;
            spherePhyCollider = sphere.AddComponent<MelroNex.PhysicalBoneCollider>();
            manager.addGlobalCollider(spherePhyCollider);

            wind = GameObject.FindGameObjectWithTag("Wind");
            wind.AddComponent<MelroNex.PhysicalBoneWindZone>();
        }
    }
}
