// Stand-in for Unity's physics components. Nothing is simulated: they hold their values, and the
// host delivers trigger and collision contacts (Engine.Trigger, Engine.Collide).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Physics components only hold their field values, and Collision pairs the object a contact
    /// came from with its speed.
    /// </summary>
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public float angularDrag = 0.05f;
        public bool freezeRotation;
        public float sleepThreshold = 0.005f;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider { }

    public struct ContactPoint { }

    public class Collision
    {
        /// <summary>A contact with other at the given relative speed, delivered by the host.</summary>
        public Collision(GameObject other, float speed)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
            // The speed is put on the z axis and contacts gets one empty point, whereas Unity
            // fills both from the actual contact.
            relativeVelocity = new Vector3(0, 0, speed);
            contacts = new[] { new ContactPoint() };
        }

        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }

    [Serializable]
    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
    }

    [Serializable]
    public struct SoftJointLimit
    {
        public float limit;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis = Vector3.right;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public bool enablePreprocessing = true;
    }

    public class FixedJoint : Joint { }

    public class ConfigurableJoint : Joint
    {
        public Vector3 secondaryAxis = Vector3.up;
        public ConfigurableJointMotion xMotion, yMotion, zMotion;
        public ConfigurableJointMotion angularXMotion, angularYMotion, angularZMotion;
        public JointDrive yDrive;
        public SoftJointLimit lowAngularXLimit, highAngularXLimit, angularZLimit;
    }
}
