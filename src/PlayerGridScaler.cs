using UnityEngine;

public class PlayerGridScaler : MonoBehaviour {

    int screenWidthLastFrame;
	
	// Update is called once per frame
	void Update () {
        
        // Starts at 0, so the first frame always records the width.
        if(Screen.width != screenWidthLastFrame)
        {
            screenWidthLastFrame = Screen.width;
        }

    }
}
