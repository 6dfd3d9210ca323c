// Stand-in of the MelroNex hair-physics classes (no simulation): PhysicalBone registers the bones under its transform by name and keeps their attributes.
using System.Collections.Generic;
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBone : MonoBehaviour
    {
        public float stiffness = 20.0f;
        public float airFriction = 5.0f;
        public float radius = 0.1f;

        readonly Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
        readonly Dictionary<string, BoneAttribute> attributes = new Dictionary<string, BoneAttribute>();

        public void Initialize()
        {
            bones.Clear();
            Register(transform);
            foreach (string name in new List<string>(attributes.Keys))
                if (!bones.ContainsKey(name)) attributes.Remove(name);
        }

        void Register(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (!bones.ContainsKey(child.name)) bones.Add(child.name, child);
                Register(child);
            }
        }

        public BoneAttribute getBoneAttribute(string name)
        {
            return name != null && attributes.TryGetValue(name, out BoneAttribute a) ? a : null;
        }

        public void setBoneAttribute(string name, BoneAttribute attribute)
        {
            if (name == null || !bones.ContainsKey(name))
            {
                Debug.Log("PhysicalBone " + this.name + ": no bone named " + name);
                return;
            }
            if (attribute == null) attributes.Remove(name);
            else attributes[name] = attribute;
        }
    }
}
