// Stand-in of the MelroNex hair-physics classes (no simulation): PhysicalBoneManager keeps the bone roots and global colliders.
using System.Collections.Generic;
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBoneManager : MonoBehaviour
    {
        readonly List<PhysicalBone> roots = new List<PhysicalBone>();
        readonly List<PhysicalBoneCollider> colliders = new List<PhysicalBoneCollider>();

        public IReadOnlyList<PhysicalBone> boneRoots { get { return roots; } }
        public IReadOnlyList<PhysicalBoneCollider> globalColliders { get { return colliders; } }

        public void addBoneRoot(PhysicalBone root)
        {
            if (root != null && !roots.Contains(root)) roots.Add(root);
        }

        public void addGlobalCollider(PhysicalBoneCollider collider)
        {
            if (collider != null && !colliders.Contains(collider)) colliders.Add(collider);
        }
    }
}
