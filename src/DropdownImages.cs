/*
 * Attached as a MonoBehaviour, it has empty Start and Update methods and holds no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownImages : MonoBehaviour
{
   

    void Start()
    {
    }

    void Update()
    {

    }
}
