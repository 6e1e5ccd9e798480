// Stand-in for Unity's 2D physics: rigid bodies with gravity and constraints, box colliders, tilemap cells as
// solid unit boxes, OverlapCircle, OnTriggerEnter2D and OnCollisionStay2D. Bodies stop against solid cells;
// bodies do not push each other. Written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    /// <summary>
    /// Bodies never rotate in this stub, so FreezeRotation changes nothing.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        internal override string Describe() => $"velocity {velocity}";
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal (float x0, float y0, float x1, float y1) Box
        {
            get
            {
                var p = transform.position;
                float cx = p.x + offset.x, cy = p.y + offset.y;
                // The box ignores the transform's scale and rotation, while Unity's BoxCollider2D
                // scales and turns with them.
                return (cx - size.x / 2, cy - size.y / 2, cx + size.x / 2, cy + size.y / 2);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f, Eps = 1e-4f, Touch = 0.01f;
        static HashSet<(Collider2D, Collider2D)> triggering = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => triggering = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<T> Active<T>() where T : Component
        {
            foreach (var go in Engine.objects)
                if (go.InScene && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) yield return t;
        }

        static List<Tilemap> SolidTilemaps(int mask) =>
            Active<TilemapCollider2D>().Where(c => (mask & (1 << c.gameObject.layer)) != 0)
                .Select(c => c.GetComponent<Tilemap>()).Where(t => t != null).ToList();

        static bool Solid(List<Tilemap> maps, int x, int y)
        {
            foreach (var m in maps) if (m.HasWorldTile(x, y)) return true;
            return false;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var box in Active<BoxCollider2D>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                var b = box.Box;
                float dx = point.x - Mathf.Clamp(point.x, b.x0, b.x1), dy = point.y - Mathf.Clamp(point.y, b.y0, b.y1);
                if (dx * dx + dy * dy <= radius * radius) return box;
            }
            foreach (var c in Active<TilemapCollider2D>())
            {
                var map = c.GetComponent<Tilemap>();
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || map == null) continue;
                for (int x = (int)MathF.Floor(point.x - radius); x <= (int)MathF.Floor(point.x + radius); x++)
                    for (int y = (int)MathF.Floor(point.y - radius); y <= (int)MathF.Floor(point.y + radius); y++)
                    {
                        float dx = point.x - Mathf.Clamp(point.x, x, x + 1), dy = point.y - Mathf.Clamp(point.y, y, y + 1);
                        if (dx * dx + dy * dy <= radius * radius && map.HasWorldTile(x, y)) return c;
                    }
            }
            return null;
        }

        internal static void Step(float dt)
        {
            var maps = SolidTilemaps(-1);
            foreach (var rb in Active<Rigidbody2D>().ToList())
            {
                var v = rb.velocity;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) v.y += Gravity * rb.gravityScale * dt;
                else v.y = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                var box = rb.GetComponent<BoxCollider2D>();
                if (box == null || box.isTrigger)
                    rb.transform.position += new Vector3(v.x * dt, v.y * dt);
                else
                {
                    v.y = Move(box, maps, 0, v.y * dt) ? 0 : v.y;
                    v.x = Move(box, maps, v.x * dt, 0) ? 0 : v.x;
                }
                rb.velocity = v;
            }
            Contacts();
        }

        // Moves a body's box along one axis in steps of at most half a cell; true when a solid cell stopped it.
        static bool Move(BoxCollider2D box, List<Tilemap> maps, float dx, float dy)
        {
            float left = Math.Abs(dx + dy);
            int sign = dx + dy > 0 ? 1 : -1;
            while (left > 0)
            {
                float step = Math.Min(left, 0.5f);
                left -= step;
                var t = box.transform;
                t.position += dx != 0 ? new Vector3(sign * step, 0) : new Vector3(0, sign * step);
                var b = box.Box;
                float? stop = null;
                for (int x = (int)MathF.Floor(b.x0 + Eps); x <= (int)MathF.Floor(b.x1 - Eps); x++)
                    for (int y = (int)MathF.Floor(b.y0 + Eps); y <= (int)MathF.Floor(b.y1 - Eps); y++)
                        if (Solid(maps, x, y))
                        {
                            float edge = dx != 0 ? (sign > 0 ? x - b.x1 : x + 1 - b.x0) : (sign > 0 ? y - b.y1 : y + 1 - b.y0);
                            stop = stop == null ? edge : sign > 0 ? Math.Min(stop.Value, edge) : Math.Max(stop.Value, edge);
                        }
                if (stop is float s)
                {
                    s += sign > 0 ? -Eps : Eps;
                    t.position += dx != 0 ? new Vector3(s, 0) : new Vector3(0, s);
                    return true;
                }
            }
            return false;
        }

        static void Contacts()
        {
            var boxes = Active<BoxCollider2D>().ToList();
            var bodies = boxes.Select(b => b.gameObject.GetComponentInParent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var boxesOf = boxes.Select(b => b.Box).ToList();
            for (int i = 0; i < boxes.Count; i++)
            {
                if (!bodies[i]) continue;
                for (int j = 0; j < boxes.Count; j++)
                {
                    if (j == i || (bodies[j] && j < i)) continue;
                    var a = boxesOf[i];
                    var b = boxesOf[j];
                    if (a.x0 > b.x1 + Touch || b.x0 > a.x1 + Touch || a.y0 > b.y1 + Touch || b.y0 > a.y1 + Touch) continue;
                    Collider2D ca = boxes[i], cb = boxes[j];
                    if (ca.isTrigger || cb.isTrigger)
                    {
                        if (ca.transform.IsChildOf(cb.transform) || cb.transform.IsChildOf(ca.transform)) continue;
                        var key = ca.order < cb.order ? (ca, cb) : (cb, ca);
                        now.Add(key);
                        if (triggering.Contains(key)) continue;
                        // Triggers get only the enter message here; Unity also sends
                        // OnTriggerStay2D and OnTriggerExit2D.
                        Engine.SendToObject(ca.gameObject, "OnTriggerEnter2D", cb);
                        Engine.SendToObject(cb.gameObject, "OnTriggerEnter2D", ca);
                    }
                    else
                    {
                        // OnCollisionStay2D is sent for every touching pair on every step, with no
                        // enter or exit messages, whereas Unity also sends OnCollisionEnter2D and
                        // OnCollisionExit2D.
                        Engine.SendToObject(ca.gameObject, "OnCollisionStay2D", new Collision2D(cb.gameObject));
                        Engine.SendToObject(cb.gameObject, "OnCollisionStay2D", new Collision2D(ca.gameObject));
                    }
                }
            }
            triggering = now;
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapCollider2D : Collider2D { }
}
