using UnityEngine;

namespace MelroNex {
	/// <summary>
	/// The class defines the attribute of an individual dynamic bone,we can control the individual dynamic bone with it.
	/// </summary>
	[System.Serializable]
	public class BoneAttribute {
		/// <summary>
		/// A flag indicates whether a dynamic bone is freezed.
		/// </summary>
		public bool freezed = false;
		/// <summary>
		/// A flag indicates whether the dynamic bone will use its individual attributes.
		/// </summary>
		public bool useIndividualAttribute = false;
		/// <summary>
		/// A flag indicates whether the dynamic bone will use its individual velocity scale.
		/// Velocity scale of the dynamic bone is the scale factor outside noise.The travel range will be amplified with a larger velocity scale
		/// </summary>
		public bool useIndividualVelocityScale = false;
		/// <summary>
		/// A flag indicates whether the dynamic bone will use its individual travel range.
		/// </summary>
		public bool useIndividualRadius = false;

		/// <summary>
		/// Velocity scale of the dynamic bone,we can make a separate scale for each axis.The travel range will be amplified with a larger velocity scale.
		/// </summary>
		public Vector3 velocityScale = Vector3.one;
		/// <summary>
		/// Mass of the dynamic bone,a larger mass will make the simulation result inertial.
		/// </summary>
		public float mass = 1.0f;
		/// <summary>
		/// Spring force of the dynamic bone.We can understand a dynamic bone as a series of elastic Joint,each end of these joints will suffer two forces.Here,one is the inertial force caused by velocity,another is elastic force scaled by stiffness.
		/// </summary>
		public float stiffness = 20.0f;
		/// <summary>
		/// Air friction coefficient of the dynamic bone.Some similar to the definition of "mass",For example,damping coefficient(more details see also https://en.wikipedia.org/wiki/Damping).
		/// </summary>
		public float airFriction = 5.0f;
		/// <summary>
		/// Travel range of the dynamic bone.It can extended the gound colliders.In order to calculate the collision between bones and ground,we can use simple objects like Plane/Sphere/Box/Capsule as ground.
		/// </summary>
		public float radius = 0.1f;
		/// <summary>
		/// A flag indicates whether the rotation of the dynamic bone will be limited.
		/// </summary>
		public bool rotationLimit = false;
		/// <summary>
		/// Rotation axis.Only when "rotationLimit" is "True",the dynamic bone will obey the rotation range.
		/// </summary>
		public Vector3 rotationAxis = Vector3.zero;
		/// <summary>
		/// The limit range of rotation angle.Only when "rotationLimit" is "True",the dynamic bone will obey the rotation range.
		/// </summary>
		public float maxRotationAngle = 180.0f;
    }
}
