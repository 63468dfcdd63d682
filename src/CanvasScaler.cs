/*
 * Reduces the screen size and this object's UI CanvasScaler reference resolution to their smallest
 * whole ratios, then on start raises the reference height by half when the ratios match, or by 30%
 * on a 4:3 or 3:4 screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScaler : MonoBehaviour
{
    public float startDPI = 264;
    public float sizeScale = 1.45f;

    public void Start()
    {
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        UnityEngine.UI.CanvasScaler canvasScaler = GetComponent<UnityEngine.UI.CanvasScaler>();
        Vector2 reference = canvasScaler.referenceResolution;

        int screenGcd = GCD(Mathf.RoundToInt(screenSize.x), Mathf.RoundToInt(screenSize.y));
        int referenceGcd = GCD(Mathf.RoundToInt(reference.x), Mathf.RoundToInt(reference.y));
        // Example: a 1920x1080 screen and a 1920x1080 reference both reduce by 120 to 16:9, so the
        // reference height becomes 1620.
        Vector2 referenceRatio = reference / referenceGcd; Vector2 screenRatio = screenSize / screenGcd;
        if (screenRatio == referenceRatio)
        {
            reference.y = reference.y * 1.5f;
        }
        else if (screenRatio == new Vector2(4, 3) || screenRatio == new Vector2(3, 4))
        {
            reference.y = reference.y * 1.3f;
        }

        canvasScaler.referenceResolution = reference;
    }

    private int GCD(int a, int b)
    {
        int remainder;

        while (b != 0)
        {
            remainder = a % b;
            a = b;
            b = remainder;
        }

        return a;
    }
}
