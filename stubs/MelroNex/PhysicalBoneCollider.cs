// Stand-in of the MelroNex hair-physics classes (no simulation): PhysicalBoneCollider, a collider for the bones taken from the SphereCollider on its object.
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBoneCollider : MonoBehaviour
    {
        public SphereCollider sphere { get { return GetComponent<SphereCollider>(); } }

        public float radius
        {
            get { SphereCollider s = sphere; return s == null ? 0f : s.radius; }
        }
    }
}
