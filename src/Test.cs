/*
 * Logs the order in which nested coroutines run: 1, 3, 4 and 2 during Start, then 5 on a later
 * frame, then 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("1");
        StartCoroutine(A());
        Debug.Log("2");
    }

    public IEnumerator A()
    {
        Debug.Log("3");
        // A resumes only after B finishes, so "6" always follows "5".
        yield return StartCoroutine(B());
        Debug.Log("6");
    }

    public IEnumerator B()
    {
        Debug.Log("4");
        yield return 0;
        Debug.Log("5");
    }

}
