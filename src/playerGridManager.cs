/*
 * Switches a GridLayoutGroup's start axis by child count. Three or fewer children fill vertically,
 * with the first scaled to 1.2. More children fill horizontally.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class playerGridManager : MonoBehaviour {

    GridLayoutGroup g;
    // Use this for initialization
    void Start () {
        g = GetComponent<GridLayoutGroup>();
    }
	
	// Update is called once per frame
	void Update () {
        if(transform.childCount <= 3)
        {
            if (transform.childCount > 0)
                transform.GetChild(0).localScale = Vector3.one * 1.2f;
            g.startAxis = GridLayoutGroup.Axis.Vertical;
        }
        else
        {
            g.startAxis = GridLayoutGroup.Axis.Horizontal;
        }
	}
}
