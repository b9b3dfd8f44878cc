/*
 * A MonoBehaviour whose Start and Update have empty bodies.
 */
using UnityEngine;

public class CD : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
       
    }
}
