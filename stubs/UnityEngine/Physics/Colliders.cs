// Stand-in for UnityEngine's colliders, Rigidbody, joints and collision data (volumes only, no dynamics).
using System;
namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }


    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject ? gameObject.GetComponentInParent<Rigidbody>() : null;
        internal virtual Bounds LocalBounds => new(Vector3.zero, Vector3.one);
        /// <summary>
        /// This box is computed even for a disabled collider, where Unity gives empty bounds. A
        /// sphere gets the box around its rotated cube, which can be larger than Unity's tight
        /// sphere box.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var t = transform; var lb = LocalBounds; Vector3 mn = lb.min, mx = lb.max;
                var b = new Bounds(t.TransformPoint(mn), Vector3.zero);
                for (int i = 1; i < 8; i++) b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
                return b;
            }
        }
        /// <summary>
        /// This works on the world box, so spheres and rotated boxes get a different point than
        /// Unity's point on the true shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBounds => new(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        internal override Bounds LocalBounds => new(center, Vector3.one * (radius * 2));
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
        internal Vector3 WorldCenter => transform.TransformPoint(center);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh; public bool convex;
        internal override Bounds LocalBounds { get { var m = sharedMesh ? sharedMesh : GetComponent<MeshFilter>()?.sharedMesh; return m ? m.bounds : base.LocalBounds; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, useGravity = true, detectCollisions = true, freezeRotation;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        bool sleeping;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
        /// <summary>
        /// The transform moves at once, whereas Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
        static Vector3 Delta(Vector3 f, ForceMode m, float mass) => m switch
        {
            ForceMode.Force => f * (Time.fixedDeltaTime / mass), ForceMode.Impulse => f / mass,
            ForceMode.Acceleration => f * Time.fixedDeltaTime, _ => f
        };
        public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) { if (!isKinematic) { velocity += Delta(f, m, mass); sleeping = false; } }
        public void AddForce(float x, float y, float z, ForceMode m = ForceMode.Force) => AddForce(new Vector3(x, y, z), m);
        public void AddRelativeForce(Vector3 f, ForceMode m = ForceMode.Force) => AddForce(transform.TransformDirection(f), m);
        /// <summary>
        /// This divides by mass rather than by the inertia tensor, and it does not wake a sleeping
        /// body, unlike Unity.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode m = ForceMode.Force) { if (!isKinematic) angularVelocity += Delta(t, m, mass); }
        /// <summary>
        /// This ignores gravity, drag and angularDrag. Any single rotation flag freezes all
        /// rotation, where Unity freezes only that axis.
        /// </summary>
        internal void Step(float dt)
        {
            if (isKinematic || sleeping) return;
            var v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if (v != Vector3.zero) transform.position += v * dt;
            if (angularVelocity != Vector3.zero && !freezeRotation && (constraints & RigidbodyConstraints.FreezeRotation) == 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal; public float separation;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider; public Rigidbody rigidbody; public Vector3 relativeVelocity, impulse;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject => collider ? collider.gameObject : null;
        public Transform transform => collider ? collider.transform : null;
        public int contactCount => contacts.Length;
        public ContactPoint GetContact(int i) => contacts[i];
    }

    [Serializable] public struct SoftJointLimit { public float limit, bounciness, contactDistance; }
    [Serializable] public struct SoftJointLimitSpring { public float spring, damper; }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis = Vector3.right, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true, enableCollision, enablePreprocessing = true;
        public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
    }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis = Vector3.up;
        public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
        public SoftJointLimitSpring twistLimitSpring, swingLimitSpring;
        public bool enableProjection;
    }
}
