// Stand-in for the Unity engine's physics (not a physics engine): bodies change velocity at once and
// are not moved; Linecast tests a segment against the scene's axis-aligned box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public Quaternion rotation => transform.rotation;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += rotation * force * (mode == ForceMode.Force ? Time.fixedDeltaTime / mass : 1);

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public class Collider : Component { }
    public class CapsuleCollider : Collider { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts = new ContactPoint[0];
        public int contactCount => contacts.Length;

        public int GetContacts(ContactPoint[] array)
        {
            int count = Math.Min(array.Length, contacts.Length);
            Array.Copy(contacts, array, count);
            return count;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        // The scene's box colliders, added as they are created.
        public static readonly List<BoxCollider> colliders = new List<BoxCollider>();

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);

        // Layers are not kept: every box counts; a box that holds the start point is left out.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider box in colliders)
            {
                Vector3 min = box.transform.position - box.size / 2, max = box.transform.position + box.size / 2;
                (float, float)? span = Enter(start.x, end.x, min.x, max.x, Enter(start.y, end.y, min.y, max.y, Enter(start.z, end.z, min.z, max.z, (0f, 1f))));
                if (span is (float enter, _) && enter > 0 && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.transform = box.transform;
                }
            }
            return hitInfo.transform != null;
        }

        // Narrows the segment's span (0..1) to where it lies between min and max on one axis.
        private static (float, float)? Enter(float from, float to, float min, float max, (float, float)? span)
        {
            if (span is not (float low, float high)) return null;
            float d = to - from;
            if (Math.Abs(d) < 1e-9f)
                return from >= min && from <= max ? span : null;
            float t1 = (min - from) / d, t2 = (max - from) / d;
            low = Math.Max(low, Math.Min(t1, t2));
            high = Math.Min(high, Math.Max(t1, t2));
            return low <= high ? (low, high) : null;
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }
}
