/*
 * At startup, shifts each listed button sideways by a quarter of the screen width toward its
 * ShiftDirection, but only when the width is at least 0.6 times the height.
 */
using System.Collections.Generic;
using UnityEngine;

public enum ShiftDirection
{
    left = -1,
    right = 1
}

[System.Serializable]
public class Info
{
    public RectTransform item;
    public ShiftDirection dir;
}

public class UpsellButtonAnimation : MonoBehaviour
{
    public List<Info> correctedButtons = new List<Info>();

    private void Start()
    {
        // Sets the proper scaling on the buttons according to the resolution
        foreach (Info info in correctedButtons)
        {
            float shift = Screen.width * 0.5f * 0.5f;

            if (Screen.width >= Screen.height * 0.6f)
            {
                var pos = info.item.anchoredPosition;
                // Casting dir to int gives -1 or 1, so a width of 1080 moves a left button by
                // -270.
                pos.x += (int)info.dir * shift;
                info.item.anchoredPosition = pos;
                    
                Debug.Log((int)info.dir);
            }
        }
    }        
}
