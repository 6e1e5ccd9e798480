// Stand-in for Unity's rendering side (Camera, Sprite, SpriteRenderer, Animator, Canvas, Tilemap, Tile,
// TilemapRenderer, URP's Light2D): they keep their values; sprites and tiles are named blank placeholders
// that the text view (TextView.cs) draws by a letter of their name. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the rendering values the game sets and reads back, deriving bounds and screen-to-world
    /// points from transform positions with sizes in world units.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.InScene && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var p = transform.position;
            return new Vector3(p.x - w + 2 * w * screen.x / Screen.width, p.y - h + 2 * h * screen.y / Screen.height, p.z + screen.z);
        }
    }

    public class Sprite : Object
    {
        internal Vector2 size;
        /// <summary>
        /// Unity's Sprite has no public constructor; sprites come from Sprite.Create.
        /// </summary>
        public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;

        /// <summary>
        /// Ignores sprite pivot and rotation, unlike Unity's renderer bounds.
        /// </summary>
        public Bounds bounds => new Bounds
        {
            center = transform.position,
            size = sprite == null ? new Vector3(0, 0) : new Vector3(sprite.size.x * Math.Abs(transform.localScale.x), sprite.size.y * Math.Abs(transform.localScale.y)),
        };

        internal override string Describe() => $"{sprite?.name} color {color}";
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Accepts any name; Unity warns when the controller lacks the parameter.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        internal override string Describe() => "on: " + string.Join(" ", bools.Where(b => b.Value).Select(b => b.Key));
    }

    public class Canvas : Component { }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Tile(string name) { this.name = name; }
    }

    public class Tilemap : Component
    {
        internal readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile is null) tiles.Remove(position);
            else tiles[position] = tile;
        }

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) ? t : null;

        internal bool HasWorldTile(int x, int y)
        {
            var p = transform.position;
            return tiles.Count > 0 && tiles.ContainsKey(new Vector3Int(x - (int)MathF.Floor(p.x), y - (int)MathF.Floor(p.y), 0));
        }

        internal override string Describe() => $"{tiles.Count} tiles";
    }

    public class TilemapRenderer : Component
    {
        public int sortingOrder;

        public Bounds bounds
        {
            get
            {
                var map = GetComponent<Tilemap>();
                if (map == null || map.tiles.Count == 0) return new Bounds { center = transform.position };
                int x0 = map.tiles.Keys.Min(k => k.x), x1 = map.tiles.Keys.Max(k => k.x);
                int y0 = map.tiles.Keys.Min(k => k.y), y1 = map.tiles.Keys.Max(k => k.y);
                return new Bounds { center = transform.position + new Vector3((x0 + x1 + 1) / 2f, (y0 + y1 + 1) / 2f), size = new Vector3(x1 - x0 + 1, y1 - y0 + 1) };
            }
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Component
    {
        public float intensity = 1;
        public float pointLightOuterRadius = 1;
        internal override string Describe() => $"intensity {intensity:0.###} radius {pointLightOuterRadius:0.##}";
    }
}
