using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enlarges the UI CanvasScaler's reference height for aspect ratios matching the reference or 4:3.
/// </summary>
public class CanvasScaler : MonoBehaviour
{
    public float startDPI = 264;
    public float sizeScale = 1.45f;

    public void Start()
    {
        Vector2 sv = new Vector2(Screen.width, Screen.height);
        UnityEngine.UI.CanvasScaler CS = GetComponent<UnityEngine.UI.CanvasScaler>();
        Vector2 Reference = CS.referenceResolution;

        int DiD1 = GCD(Mathf.RoundToInt(sv.x), Mathf.RoundToInt(sv.y));
        int DiD2 = GCD(Mathf.RoundToInt(Reference.x), Mathf.RoundToInt(Reference.y));
        // Dividing by the GCD reduces to ratio terms, e.g. 2048x1536 with GCD 512 gives (4,3),
        // matching the 4:3 branch.
        Vector2 CurrentDiD1d = Reference / DiD2; Vector2 DiD1d = sv / DiD1;
        if (DiD1d == CurrentDiD1d)
        {
            // Same ratio as the reference multiplies the height by 1.5; 4:3 in either orientation
            // by 1.3; others stay unchanged.
            Reference.y = Reference.y * 1.5f;
        }
        else if (DiD1d == new Vector2(4, 3) || DiD1d == new Vector2(3, 4))
        {
            Reference.y = Reference.y * 1.3f;
        }

        CS.referenceResolution = Reference;
    }

    private int GCD(int a, int b)
    {
        int Remainder;

        while (b != 0)
        {
            Remainder = a % b;
            a = b;
            b = Remainder;
        }

        return a;
    }
}
