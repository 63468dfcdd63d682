using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace chanceCalc
{
    /// <summary>
    /// Serializable, so it is edited inline in its owner's inspector.
    /// </summary>
    [System.Serializable]
    public class ScalerImage
    {
        public Image img;
        public Text text;
        private Vector2 orignalSize = Vector2.zero;
        private float lastWidth;
        private RectTransform rectTrans;


        public void init()
        {
            rectTrans = img.gameObject.GetComponent<RectTransform>();
            // Widths are fractions of this size, captured once.
            orignalSize = rectTrans.sizeDelta;
        }

        public void UpdateImage(float width, Color color, double TextValue = 0d)
        {
            if (!rectTrans) {
                init();
            }
            if (text)
            {
                text.text = FormatPercent(TextValue);
            }
            img.color = color;
            // Width must be at most 1. Larger values log an error and keep the old size, but the
            // text and colour are already applied.
            if (width > 1f) {
                Debug.LogError("##ERROR WIDTH GREATER THAN 1");
                return;
            }
            rectTrans.sizeDelta = new Vector2(orignalSize.x * width, orignalSize.y);
            lastWidth = width;
        }

        public IEnumerator SmoothImageUpdater(float width, Color color, double TextValue = 0d)
        {
            float widthDiff = width - lastWidth;
            Color start = img.color;
            if (!rectTrans)
            {
                init();
            }
            if (text)
            {
                text.text = FormatPercent(TextValue);
            }
            img.color = color;
            // 31 steps of 1/30, one per frame end, so the animation lasts 31 frames whatever the
            // frame rate. Step 0 repeats the start values.
            for (int i = 0; i <= 30; i++)
            {
                rectTrans.sizeDelta = new Vector2(orignalSize.x * (lastWidth + (widthDiff * (0.0333333351f * i))), orignalSize.y);
                img.color = Color.Lerp(start, color, 0.0333333351f * i);
                yield return new WaitForEndOfFrame();
            }
            // Snap to the exact target so float steps don't leave drift for the next lastWidth.
            rectTrans.sizeDelta = new Vector2(orignalSize.x * width, orignalSize.y);
            lastWidth = width;
        }

        public void UpdateTextAlpha(float v)
        {
            var col = text.color;
            text.color = new Color(col.r, col.g, col.b, v);
        }

        /// <summary>
        /// v is a fraction with a fixed comma separator. For example, 0.12345 gives 123.45, rounded
        /// to 123, shown as "12,3 %". 0.5 gives "50,0 %". 0.9996 rounds to "100 %".
        /// </summary>
        private string FormatPercent(double v)
        {
            string text = string.Empty;
            float num = Mathf.Round((float)v * 1000f) / 10f;
            float num2 = Mathf.Floor(num);
            float num3 = Mathf.Round((num - num2) * 10f);
            if (num == 100f)
            {
                return "100 %";
            }
            if (num2 == 0f)
            {
                text += "0";
            }
            else
            {
                text += num2;
            }
            if (num3 <= 0f)
            {
                text += ",0";
            }
            else
            {
                text = text + "," + num3;
            }
            text += " %";
            return text;
        }
    }
}
