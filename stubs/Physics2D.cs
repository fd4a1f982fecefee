// Stand-in for the Unity engine (not Unity itself): 2D colliders, overlap queries and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual bool Overlaps(Vector2 point, float radius)
        {
            // Only circles test for overlap here, so other collider shapes are never found by
            // queries or triggers, unlike Unity.
            return false;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // The radius grows with the larger of the object's x and y scale.
        internal float WorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
        }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            return (point - (Vector2)transform.position).magnitude <= WorldRadius() + radius;
        }
    }

    public static class Physics2D
    {
        // Pairs that touched at the last step, for Enter, Stay and Exit.
        internal static readonly List<KeyValuePair<Collider2D, Collider2D>> contacts = new List<KeyValuePair<Collider2D, Collider2D>>();

        static List<Collider2D> Colliders()
        {
            var found = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.Receives()) found.AddRange(go.GetComponents<Collider2D>());
            }
            return found.FindAll(c => c.enabled);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().FindAll(c => c.Overlaps(point, radius)).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return OverlapCircleAll(point, 0f);
        }

        internal static void Simulate()
        {
            List<Collider2D> colliders = Colliders();
            var touching = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Only pairs where one is a trigger and the first is a circle count, and no
                    // Rigidbody2D is needed, whereas Unity sends trigger messages only when the
                    // pair has a rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a is CircleCollider2D circle && b.Overlaps(circle.transform.position, circle.WorldRadius()))
                    {
                        touching.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                    }
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in contacts.ToArray())
            {
                if (!touching.Contains(pair)) Notify(pair, "OnTriggerExit2D");
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in touching)
            {
                Notify(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            contacts.Clear();
            contacts.AddRange(touching);
        }

        // Both objects hear of it, every script on them, enabled or not.
        static void Notify(KeyValuePair<Collider2D, Collider2D> pair, string message)
        {
            Send(pair.Key, pair.Value, message);
            Send(pair.Value, pair.Key, message);
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to == null || !to.gameObject.Receives()) return;
            foreach (MonoBehaviour script in to.GetComponents<MonoBehaviour>())
            {
                Engine.Send(script, message, other);
            }
        }
    }
}
