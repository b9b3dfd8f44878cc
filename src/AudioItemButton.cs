/*
 * Holds a clip name, click03 by default, and a private Button reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioItemButton : MonoBehaviour {

    public string audioName = "click03";
    private Button buttonObj;
	// Use this for initialization
	void Start () {

    }


	
	void OnButtonClick () {

    }

    private void PlayEffect()
    {
    }
}
