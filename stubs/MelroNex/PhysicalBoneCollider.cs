// Stand-in of the MelroNex hair-physics classes (no simulation): PhysicalBoneCollider, a collider for the bones taken from the SphereCollider on its object.
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBoneCollider : MonoBehaviour
    {
        public float radius
        {
            get { SphereCollider s = GetComponent<SphereCollider>(); return s == null ? 0f : s.radius; }
        }
    }
}
