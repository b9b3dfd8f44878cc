/*
 * Holds a clip name, click01 by default, and a Toggle field.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioItemToggle : MonoBehaviour {

    public string audioName = "click01";
    private Toggle toggleObj;
}
