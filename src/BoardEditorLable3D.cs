/*
 * Unity component whose Start and Update hooks run no code.
 */
using UnityEngine;

public class BoardEditorLable3D : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }


}
