// Stand-in for the Unity engine (UnityEngine): Physics2D, the layer matrix and the fixed step (movement, trigger enter and stay).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static readonly bool[,] _ignored = new bool[32, 32];
        private static List<(Collider2D a, Collider2D b)> _touching = new List<(Collider2D a, Collider2D b)>();

        private struct Shape
        {
            public Collider2D c;
            public float x, y, r;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            _ignored[layer1, layer2] = ignore;
            _ignored[layer2, layer1] = ignore;
        }

        // One fixed step, run by the frame loop after FixedUpdate.
        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body != null)
                {
                    body.Step(dt);
                }
            }

            var shapes = new List<Shape>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled)
                {
                    continue;
                }
                float x, y, sx, sy;
                c.World(out x, out y, out sx, out sy);
                var circle = c as CircleCollider2D;
                // Only circle colliders take part here; Unity tests every collider shape.
                if (circle != null)
                {
                    shapes.Add(new Shape { c = c, x = x, y = y, r = circle.radius * System.Math.Max(sx, sy) });
                }
            }

            var now = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                var a = shapes[i];
                var goA = a.c.gameObject;
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var b = shapes[j];
                    var goB = b.c.gameObject;
                    if (!_ignored[goA.layer, goB.layer] && goA != goB && Overlap(a, b))
                    {
                        now.Add((a.c, b.c));
                    }
                }
            }

            var before = _touching;
            _touching = now;
            // Only enter and stay are sent: a pair that stops overlapping gets no OnTriggerExit2D,
            // unlike Unity.
            foreach (var p in now)
            {
                var message = IndexOf(before, p) >= 0 ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(p.a, p.b, message);
                Send(p.b, p.a, message);
            }
        }

        private static int IndexOf(List<(Collider2D a, Collider2D b)> list, (Collider2D a, Collider2D b) p)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var q = list[i];
                if ((ReferenceEquals(q.a, p.a) && ReferenceEquals(q.b, p.b)) || (ReferenceEquals(q.a, p.b) && ReferenceEquals(q.b, p.a)))
                {
                    return i;
                }
            }
            return -1;
        }

        // Destroyed colliders are skipped, and so are ones switched off by an earlier message of this step.
        private static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to != null && other != null && to.isActiveAndEnabled && other.isActiveAndEnabled)
            {
                to.gameObject.SendMessage(message, other);
            }
        }

        private static bool Overlap(Shape a, Shape b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            return dx * dx + dy * dy < (a.r + b.r) * (a.r + b.r);
        }
    }
}
