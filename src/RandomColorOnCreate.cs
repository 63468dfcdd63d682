using UnityEngine.UI;
using UnityEngine;

// Assisting script that gives every gameobject with image a random color when created
public class RandomColorOnCreate : MonoBehaviour
{
    void Start()
    {
        // Needs an Image on this object. Each channel is random from 0 to 1, and alpha stays at 1.
        GetComponent<Image>().color = new Color(Random.value, Random.value, Random.value);
    }
}
