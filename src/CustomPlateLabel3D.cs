/*
 * Empty Start and Update; all behavior comes from the inherited no-op virtuals.
 */
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;


/// <summary> Plateの番号を入力 </summary>
public class CustomPlateLabel3D : CustomPlateLabelBase
{ 
    void Start()
    {
        
    }
    void Update()
    {

    }
}
