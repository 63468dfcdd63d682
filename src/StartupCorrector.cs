/*
 * Activates each object in MenuParts at startup, then removes this component.
 */
using UnityEngine;

public class StartupCorrector : MonoBehaviour
{
    public GameObject[] MenuParts;

    private void Start()
    {
        foreach(GameObject go in MenuParts)
		{
            go.SetActive(true);
		}
        Destroy(this);
    }
}
