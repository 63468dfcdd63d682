/*
 * Drives a horizontal bar: an Image whose width is a fraction of the size it had when init ran,
 * plus an optional Text showing a percentage. UpdateImage sets the width at once.
 * SmoothImageUpdater is a coroutine that steps from lastWidth to the new width over 31 frames
 * while blending the colour. Both call init on first use, and lastWidth carries the previous value
 * into the next animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace chanceCalc
{
    [System.Serializable]
    public class ScalerImage
    {
        public Image img;
        public Text text;
        private Vector2 originalSize = Vector2.zero;
        private float lastWidth;
        private RectTransform rectTrans;


        public void init()
        {
            rectTrans = img.gameObject.GetComponent<RectTransform>();
            // originalSize is the full-width size, and later widths scale its x.
            originalSize = rectTrans.sizeDelta;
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
            rectTrans.sizeDelta = new Vector2(originalSize.x * width, originalSize.y);
            lastWidth = width;
        }

        public IEnumerator SmoothImageUpdater(float width, Color color, double TextValue = 0d)
        {
            // The difference and the start colour are read before anything changes, so the blend
            // starts from the current bar.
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
            // i runs from 0 to 30, giving 31 frames. For example, going from lastWidth 0.2 to
            // width 0.5 steps by 0.01 each frame, from 0.2 to 0.5 of originalSize.x.
            for (int i = 0; i <= 30; i++)
            {
                rectTrans.sizeDelta = new Vector2(originalSize.x * (lastWidth + (widthDiff * ((1f / 30f) * i))), originalSize.y);
                img.color = Color.Lerp(start, color, (1f / 30f) * i);
                yield return new WaitForEndOfFrame();
            }
            rectTrans.sizeDelta = new Vector2(originalSize.x * width, originalSize.y);
            lastWidth = width;
        }

        public void UpdateTextAlpha(float v)
        {
            var col = text.color;
            text.color = new Color(col.r, col.g, col.b, v);
        }

        private string FormatPercent(double v)
        {
            string result = string.Empty;
            // This rounds to one decimal and uses a comma. 0.1234 becomes 12.3, so whole is 12,
            // tenth is 3 and the text is "12,3 %". 0.05 becomes 5, giving "5,0 %".
            float percent = Mathf.Round((float)v * 1000f) / 10f;
            float whole = Mathf.Floor(percent);
            float tenth = Mathf.Round((percent - whole) * 10f);
            if (percent == 100f)
            {
                return "100 %";
            }
            if (whole == 0f)
            {
                result += "0";
            }
            else
            {
                result += whole;
            }
            if (tenth <= 0f)
            {
                result += ",0";
            }
            else
            {
                result = result + "," + tenth;
            }
            result += " %";
            return result;
        }
    }
}
