/*
 * Runs a coroutine on Start that obtains an ARSession through UITools.AddMissingComponent and
 * waits for AR Foundation's availability check. It then stores in isAvailable whether the static
 * session state reached Ready. Close disables and destroys that component after either outcome, so
 * the session exists only for this check. Install follows the same pattern but first awaits
 * ARSession.Install when the state is NeedsInstall.
 */
using System.Collections;
using ZalreRen;
using UnityEngine;
using UnityEngine.XR.ARFoundation;

public class ARCheck : MonoBehaviour
{
    public bool isAvailable = true;

    private ARSession m_ARSession;

    public void Start()
    {
        StartCoroutine(CheckSupport());
    }

    private IEnumerator CheckSupport()
    {
        if (m_ARSession == null)
        {
            m_ARSession = UITools.AddMissingComponent<ARSession>(gameObject);
        }
        yield return ARSession.CheckAvailability();

        if (ARSession.state == ARSessionState.Ready)
        {
            Debug.Log("AR功能可用");
            isAvailable = true;
            Close();
        }
        else
        {
            Debug.Log("AR功能不可用");
            isAvailable = false;
            Close();
        }
    }

    private IEnumerator Install()
    {
        if (ARSession.state == ARSessionState.NeedsInstall)
        {
            yield return ARSession.Install();

            if (ARSession.state == ARSessionState.NeedsInstall)
            {
                isAvailable = false;
            }
            else if (ARSession.state == ARSessionState.Ready)
            {
                isAvailable = true;
            }
            Close();
        }
        else
        {
            isAvailable = true;
            Close();
        }
    }

    public void Close()
    {
        // Close dereferences m_ARSession, so it must run only after CheckSupport has assigned it.
        m_ARSession.enabled = false;
        GameObject.Destroy(m_ARSession);
    }
}
