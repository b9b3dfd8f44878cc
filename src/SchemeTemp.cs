using Scheme;
using UnityEngine;

/// <summary>
/// One wall's scheme panel of the professional mode: opened for a wall direction, it holds the
/// layout scheme chosen for that wall (selectFCLSchemeNew) until it is reset or closed.
/// </summary>
public class SchemeTemp : MonoBehaviour
{
    public SchemeDirection direction;
    public FCLScheme selectFCLSchemeNew;

    public void Open(SchemeDirection dir)
    {
        direction = dir;
        gameObject.SetActive(true);
        SetScheme();
    }

    public void Close()
    {
        selectFCLSchemeNew = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the panel for its wall; the chosen scheme is kept.
    /// </summary>
    public void SetScheme()
    {
        transform.SetAsLastSibling();
    }

    public void ResetInfo()
    {
        selectFCLSchemeNew = null;
    }
}
