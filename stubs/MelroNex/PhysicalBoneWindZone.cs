// Stand-in of the MelroNex hair-physics classes (no simulation): PhysicalBoneWindZone, a component giving the wind's direction and strength.
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBoneWindZone : MonoBehaviour
    {
        public Vector3 direction = Vector3.forward;
        public float strength = 1.0f;
    }
}
