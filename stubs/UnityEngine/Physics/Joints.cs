// Stand-in of the Unity engine: physics, joints (their settings are kept; nothing is simulated).
using System;

namespace UnityEngine
{
	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float bounciness { get; set; }
		public float contactDistance { get; set; }
	}

	public struct SoftJointLimitSpring
	{
		public float spring { get; set; }
		public float damper { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public Vector3 axis { get; set; } = new Vector3(1f, 0f, 0f);
		public bool autoConfigureConnectedAnchor { get; set; } = true;
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
		public bool enableCollision { get; set; }
		public bool enablePreprocessing { get; set; } = true;
	}

	/// <summary>
	/// Empty in this stub. Unity's HingeJoint also has motor, limits, spring, angle and velocity,
	/// none of which exist here.
	/// </summary>
	public class HingeJoint : Joint { }

	public class SpringJoint : Joint
	{
		public float spring { get; set; } = 10f;
		public float damper { get; set; } = 0.2f;
	}

	public class CharacterJoint : Joint
	{
		public SoftJointLimit lowTwistLimit { get; set; } = new SoftJointLimit { limit = -20f };
		public SoftJointLimit highTwistLimit { get; set; } = new SoftJointLimit { limit = 70f };
		public SoftJointLimit swing1Limit { get; set; } = new SoftJointLimit { limit = 40f };
		public SoftJointLimit swing2Limit { get; set; } = new SoftJointLimit { limit = 40f };
		public SoftJointLimitSpring twistLimitSpring { get; set; }
		public SoftJointLimitSpring swingLimitSpring { get; set; }
		public bool enableProjection { get; set; }
	}

	public class ConfigurableJoint : Joint
	{
		public SoftJointLimit linearLimit { get; set; }
	}
}
