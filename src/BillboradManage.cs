/*
 * Each frame, reads the main camera's active state when a main camera exists.
 */
using UnityEngine;

public class BillboradManage : MonoBehaviour {
    void Start () {
    }
    
    void Update()
    {
        if (Camera.main != null)
        {
            var cameraActive = Camera.main.gameObject.activeInHierarchy;
        }
    }
}
