// Stand-in for the Unity engine (UnityEngine 2D physics module): no physics engine. Bodies and colliders hold what is
// set on them; a body's position and rotation are its transform's. Physics2D queries find nothing; pairs of
// colliders set to ignore each other are remembered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>
        /// This stays at 1 until it is set. Unity derives the inertia from the attached colliders'
        /// mass and shape.
        /// </summary>
        public float inertia { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Vector2 position
        {
            get => transform.position;
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
        public float rotation
        {
            get => transform.eulerAngles.z;
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }
        /// <summary>An impulse changes the angular velocity at once; a torque over one fixed step.</summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic || inertia <= 0f) return;
            // Unity queues the torque and applies it in the next physics step. Here,
            // angularVelocity changes during this call.
            angularVelocity += torque / inertia * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public sealed class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        /// <summary>World bounds from the transform and the collider's own shape.</summary>
        public Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.Scale(LocalSize(), Abs(transform.lossyScale)));
        /// <summary>
        /// Shapes without an override, such as polygon and composite colliders, get a zero size
        /// here, and the size ignores rotation. Unity's bounds enclose the collider's actual,
        /// rotated shape in world space.
        /// </summary>
        internal virtual Vector3 LocalSize() => Vector3.zero;
        static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) => 0;
    }
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector3 LocalSize() => size;
    }
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// With uneven scaling, these bounds stretch into an ellipse's box. Unity keeps the circle
        /// round and scales it by the larger of the x and y scales.
        /// </summary>
        internal override Vector3 LocalSize() => new Vector3(radius * 2, radius * 2, 0);
    }
    public sealed class PolygonCollider2D : Collider2D { }
    public sealed class CompositeCollider2D : Collider2D
    {
        public void GenerateGeometry() { }
    }

    public class Effector2D : Behaviour { }
    public sealed class PointEffector2D : Effector2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    /// <summary>What a physics engine hands to OnCollision*2D; the stand-in never sends those messages.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public int contactCount => contacts.Length;
        public ContactPoint2D GetContact(int index) => contacts[index];
        public int GetContacts(ContactPoint2D[] results)
        {
            int n = Math.Min(results.Length, contacts.Length);
            Array.Copy(contacts, results, n);
            return n;
        }
    }

    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>No physics world: every query finds nothing.</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static void SyncTransforms() { }
        static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }
            else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
        }
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignoredPairs.Contains((collider1, collider2));
        public static bool IsTouching(Collider2D collider1, Collider2D collider2) => false;
        public static int CircleCast(Vector2 origin, float radius, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = float.PositiveInfinity) => 0;
        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => 0;
        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers) => 0;
        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, Collider2D[] results) => 0;
        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask = DefaultRaycastLayers) => 0;
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers) => 0;
        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask = DefaultRaycastLayers) => 0;
        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = DefaultRaycastLayers) => 0;
    }
}
