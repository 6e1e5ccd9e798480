// Stand-in for the screen: prints the main camera's view a character a cell (tiles and sprites by the first
// character of their name, lower case when drawn behind, sortingOrder < 0), then the active UI, then on
// request one object's hierarchy with its components' values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class TextView
    {
        public static string Render()
        {
            var sb = new StringBuilder();
            var cam = Camera.main;
            if (cam != null) View(cam, sb);
            foreach (var go in Engine.objects)
                if (go.InScene && go.activeInHierarchy && !InButton(go.transform.parent)) Ui(go, sb);
            return sb.ToString();
        }

        static void View(Camera cam, StringBuilder sb)
        {
            float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
            var c = cam.transform.position;
            int left = (int)MathF.Floor(c.x - w), bottom = (int)MathF.Floor(c.y - h);
            int cols = (int)MathF.Round(2 * w), rows = (int)MathF.Round(2 * h);
            var grid = new char[rows, cols];
            for (int r = 0; r < rows; r++) for (int q = 0; q < cols; q++) grid[r, q] = ' ';

            void Put(int x, int y, string name, int order)
            {
                int q = x - left, r = rows - 1 - (y - bottom);
                if (q < 0 || q >= cols || r < 0 || r >= rows || string.IsNullOrEmpty(name)) return;
                grid[r, q] = order < 0 ? char.ToLowerInvariant(name[0]) : char.ToUpperInvariant(name[0]);
            }

            var drawn = new List<(int order, int seq, Action draw)>();
            foreach (var go in Engine.objects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                if (go.GetComponent<Tilemap>() is Tilemap map && map.tiles.Count > 0)
                {
                    int order = go.GetComponent<TilemapRenderer>()?.sortingOrder ?? 0;
                    var p = go.transform.position;
                    int ox = (int)MathF.Floor(p.x), oy = (int)MathF.Floor(p.y);
                    // A mirrored map (under the flipped player) lays its cells the other way.
                    bool fx = go.transform.worldScale.x < 0;
                    drawn.Add((order, drawn.Count, () =>
                    {
                        foreach (var t in map.tiles) Put(fx ? ox - t.Key.x - 1 : ox + t.Key.x, oy + t.Key.y, t.Value.name, order);
                    }));
                }
                if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.sprite != null)
                    drawn.Add((sr.sortingOrder, drawn.Count, () =>
                    {
                        var b = sr.bounds;
                        // A sprite at a whole position covers the cell at that position, as the tiles it stands on.
                        int x0 = (int)MathF.Floor(b.center.x - b.size.x / 2 + 0.5f), x1 = Math.Max(x0, (int)MathF.Floor(b.center.x + b.size.x / 2 + 0.5f) - 1);
                        int y0 = (int)MathF.Floor(b.center.y - b.size.y / 2 + 0.5f), y1 = Math.Max(y0, (int)MathF.Floor(b.center.y + b.size.y / 2 + 0.5f) - 1);
                        for (int x = x0; x <= x1; x++) for (int y = y0; y <= y1; y++) Put(x, y, sr.sprite.name, sr.sortingOrder);
                    }));
            }
            foreach (var d in drawn.OrderBy(d => d.order).ThenBy(d => d.seq)) d.draw();

            sb.AppendLine($"+{new string('-', cols)}+ x {left}..{left + cols - 1}, y {bottom}..{bottom + rows - 1}");
            for (int r = 0; r < rows; r++)
            {
                sb.Append('|');
                for (int q = 0; q < cols; q++) sb.Append(grid[r, q]);
                sb.AppendLine("|");
            }
            sb.AppendLine($"+{new string('-', cols)}+");
        }

        static bool InButton(Transform t) => !(t is null) && (t.GetComponent<Button>() != null || InButton(t.parent));

        static void Ui(GameObject go, StringBuilder sb)
        {
            if (go.GetComponent<Button>() is Button button)
            {
                var parts = new List<string>();
                void Inner(Transform t)
                {
                    foreach (var child in t.children)
                    {
                        if (!child.gameObject.activeInHierarchy) continue;
                        if (child.GetComponent<TMP_Text>() is TMP_Text text) parts.Add($"\"{text.text}\"");
                        if (child.GetComponent<Image>() is Image image && image.sprite != null) parts.Add($"[{image.sprite.name}]");
                        Inner(child);
                    }
                }
                Inner(go.transform);
                var p = go.transform.localPosition;
                sb.AppendLine($"button {go.name} {string.Join(" ", parts)} normal {button.colors.normalColor} at ({p.x:0}, {p.y:0})");
                return;
            }
            if (go.GetComponent<TMP_InputField>() is TMP_InputField tmpField)
                sb.AppendLine($"field {go.name} \"{tmpField.text}\" placeholder \"{(tmpField.placeholder as TMP_Text)?.text}\" {tmpField.placeholder?.color}");
            else if (go.GetComponent<InputField>() is InputField field)
                sb.AppendLine($"field {go.name} \"{field.text}\"");
            else if (go.GetComponent<TMP_Text>() is TMP_Text text && !(go.transform.parent?.GetComponent<TMP_InputField>() != null))
                sb.AppendLine($"text {go.name} \"{text.text}\" {text.color}");
            else if (go.GetComponent<Image>() is Image image && image.sprite != null)
                sb.AppendLine($"image {go.name} [{image.sprite.name}]");
            if (go.GetComponent<Light2D>() is Light2D light)
                sb.AppendLine($"light {go.name} {light.Describe()}");
        }

        /// <summary>An object of the scene (active or not) and its children: position, state and each component's values.</summary>
        public static string Describe(string name)
        {
            var go = Engine.objects.FirstOrDefault(o => o.name == name && o.InScene);
            if (go == null) return $"no object {name}\n";
            var sb = new StringBuilder();
            void Write(GameObject o, string indent)
            {
                sb.AppendLine($"{indent}{o.name} at {o.transform.position}{(o.activeSelf ? "" : " (inactive)")} tag {o.tag} layer {o.layer}");
                foreach (var c in o.components)
                {
                    if (c is Transform) continue;
                    var values = c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly ? Fields(c) : c.Describe();
                    sb.AppendLine($"{indent}  {c.GetType().Name} {values}");
                }
                foreach (var child in o.transform.children) Write(child.gameObject, indent + "  ");
            }
            Write(go, "");
            return sb.ToString();
        }

        static string Fields(Component c)
        {
            var parts = new List<string>();
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
                var v = f.GetValue(c);
                if (v is string || v is ValueType) parts.Add($"{f.Name}={v}");
                else if (v is IList list && !(v is Array) && list.Cast<object>().All(i => i is string || i is ValueType))
                    parts.Add($"{f.Name}=[{string.Join(",", list.Cast<object>())}]");
            }
            return string.Join(" ", parts);
        }
    }
}
