using UnityEngine;

public class SetDebugCam : MonoBehaviour {

    void Start()
    {
        // This object is disabled everywhere except the Windows editor, so it only exists for desk
        // testing.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            gameObject.SetActive(false);
        }
    }



	
	// Update is called once per frame
	void Update () {
	
	}
}
