/*
 * Every twenty frames, sets the vertical padding and spacing of the GridLayoutGroup on this object
 * so its children, counted with childOffset and divided into rows, spread over the rect height,
 * with spacing kept between minSpacing and maxSpacing; Awake caches both components before Update
 * uses them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridLayoutScaler : MonoBehaviour
{
    RectTransform t;
    GridLayoutGroup g;

    [SerializeField]
    float minSpacing;

    [SerializeField]
    float maxSpacing;

    [SerializeField]
    float padding;

    [SerializeField]
    int childOffset = 0;

    [SerializeField]
    int rows = 1;

    int Delay = 20;

    private void Awake()
    {
        if (!g)
        {
            g = GetComponent<GridLayoutGroup>();
        }

        if (!t)
        {
            t = (RectTransform)transform;
        }
    }

    private void Update()
    {
        if (Delay <= 0)
        {
            Delay = 20;   // Run the code once every 20 frames (optimization)
            var childCount = t.childCount + childOffset;

            var height = t.rect.height;
            // Smaller of a tenth of the height and padding, then made non-negative, and split
            // evenly between top and bottom; e.g. height 500 and padding 30 give 30, so 15 each.
            var additionalPadding = height /10 < padding ? height / 10 : padding; // Additional padding for the spacing
            additionalPadding = additionalPadding < 0 ? additionalPadding * -1 : additionalPadding;

            g.padding = new RectOffset(0, 0, Mathf.FloorToInt(additionalPadding/2), Mathf.FloorToInt(additionalPadding /2));

            // childCount / rows is integer division, so 7 children in 2 rows count as 3; e.g.
            // height 600, padding 40, cell height 100, 4 children in 1 row give (600-40-400)/4 =
            // 40.
            var checkSpacing = (t.rect.height - additionalPadding - childCount / rows * g.cellSize.y) / (childCount / rows);

            // Values below minSpacing become minSpacing, and values at or above maxSpacing become
            // maxSpacing.
            if (checkSpacing >= minSpacing && checkSpacing < maxSpacing)
            {
                g.spacing = new Vector2(g.spacing.x, checkSpacing);
            }    
            else if (checkSpacing < minSpacing)
            {
                g.spacing = new Vector2(g.spacing.x, minSpacing);
            }
            else
            {
                g.spacing = new Vector2(g.spacing.x, maxSpacing);
            }
            Delay = 20; // Run the code once every 20 frames
        }
        Delay--;
    }
}
