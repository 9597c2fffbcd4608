// Stand-in for the Unity engine: plain physics. A Collider is an axis-aligned box of its object's
// world position and scale; a CharacterController is a point that moves between them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1 }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        // Where a ray from outside the box enters it within max, as a multiple of direction.
        internal bool Hit(Vector3 origin, Vector3 direction, float max, out float enter)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { direction.x, direction.y, direction.z };
            float[] half = { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
            float exit = max;
            bool inside = true;
            enter = 0;
            for (int i = 0; i < 3; i++)
            {
                inside &= Math.Abs(o[i]) < half[i];
                if (d[i] == 0)
                {
                    if (Math.Abs(o[i]) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return !inside && enter <= exit;
        }
    }

    public class CharacterController : Collider
    {
        // Moves unless the path meets a solid box; calls OnTriggerEnter on the triggers it enters.
        public CollisionFlags Move(Vector3 motion)
        {
            var entered = new List<Collider>();
            foreach (Collider box in Physics.Boxes())
                if (box.Hit(transform.position, motion, 1, out _))
                {
                    if (!box.isTrigger)
                        return CollisionFlags.Sides;
                    entered.Add(box);
                }
            transform.position = transform.position + motion;
            foreach (Collider trigger in entered)
                trigger.gameObject.Receive("OnTriggerEnter", this);
            return CollisionFlags.None;
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Boxes() =>
            Engine.objects.Where(o => o.active).SelectMany(o => o.components).OfType<Collider>()
                .Where(c => c is not CharacterController && c).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction.Normalize();
            float nearest = maxDistance;
            foreach (Collider box in Boxes())
                if (box.Hit(origin, direction, nearest, out float t))
                {
                    nearest = t;
                    hitInfo.transform = box.transform;
                }
            return hitInfo.transform != null;
        }
    }
}
