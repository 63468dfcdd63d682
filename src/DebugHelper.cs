/*
 * Each frame, rebuilds the Text on the same object into a debug readout: a frame rate sampled
 * every ten frames, the static drag and move state from ItemDrag and ItemSlot, the selected item's
 * name, and the names of childCheck's children when one is assigned.
 */
using UnityEngine.UI;
using UnityEngine;
using chanceCalc;

public class DebugHelper : MonoBehaviour
{
    Text text;
    
    [SerializeField]
    Transform childCheck;
    float fps;
    int clock = 10;

    private void Start()
    {
        text = GetComponent<Text>();
    }
    void Update()
    {
        if (clock <= 0)
        {
            // Frame rate from a single frame's deltaTime, so it shows 0 until the first sample.
            fps = 1 / Time.deltaTime;
            clock = 10;
        }
        clock--;
        text.text = fps.ToString() + "\n" + "Dragging item " + ItemDrag.Dragging + "\n";
        text.text += "Moving item" + ItemSlot.movingObject + "\n\n";
        if (ItemDrag.selected)
        {
            text.text += "Selected item " + ItemDrag.selected.name + "\n";
        }

        // Used to display the child count and childs af target object
        if (childCheck)
        {
            text.text += "Childs in " + childCheck.gameObject.name + "\n";
            for (var i = 0; i < childCheck.childCount; i++)
            {
                text.text += childCheck.GetChild(i).name + "\n";
            }
        }
    }
}
