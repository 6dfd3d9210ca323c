// Stand-in of the MelroNex hair-physics classes (no simulation): PhysicalBoneWindZone, the wind's component (the game only adds it).
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBoneWindZone : MonoBehaviour
    {
    }
}
