/*
 * When test is set, shifts every RectTransform listed in phones[index] down by that entry's
 * lowerBy on start and logs each new anchored y.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PhoneVariables
{
    public float lowerBy;
    public List<RectTransform> UIItems = new List<RectTransform>();
}

public class CanvasScalerIphoneXDealer : MonoBehaviour
{
    public bool test = false;
    public int index = 0;
    bool lower;

    public List<PhoneVariables> phones = new List<PhoneVariables>();

    void Start()
    {
        if (test)
        {
            foreach (RectTransform r in phones[index].UIItems)
            {
                // anchoredPosition returns a copy, so it is edited in a local and assigned back.
                Vector3 temp = r.anchoredPosition;
                temp.y -= phones[index].lowerBy;
                r.anchoredPosition = temp;
                Debug.Log(r.anchoredPosition.y);
            }
        }
    }
}
