// Stand-in for the Unity engine's UI components (UnityEngine.UI): data only, no rendering.
// GridLayoutGroup places its children in Engine's layout step.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class GridLayoutGroup : Behaviour
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Axis startAxis { get; set; }
        public Vector2 spacing { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public RectOffset padding { get; set; } = new RectOffset();

        /// <summary>
        /// Places the active children in cells from the top-left of the rect, a row at a time
        /// (Horizontal) or a column at a time (Vertical), and gives each the cell's size.
        /// </summary>
        internal void Place()
        {
            var rect = (RectTransform)transform;
            Vector2 size = rect.sizeDelta;
            float stepX = cellSize.x + spacing.x, stepY = cellSize.y + spacing.y;
            int columns = Math.Max(1, (int)((size.x - padding.left - padding.right + spacing.x) / stepX));
            int rows = Math.Max(1, (int)((size.y - padding.top - padding.bottom + spacing.y) / stepY));
            int i = 0;
            foreach (Transform child in rect.children)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                int column = startAxis == Axis.Horizontal ? i % columns : i / rows;
                int row = startAxis == Axis.Horizontal ? i / columns : i % rows;
                child.localPosition = new Vector3(-size.x / 2 + padding.left + column * stepX + cellSize.x / 2,
                    size.y / 2 - padding.top - row * stepY - cellSize.y / 2, 0);
                ((RectTransform)child).sizeDelta = cellSize;
                i++;
            }
        }
    }
}
