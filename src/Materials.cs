using UnityEngine;
using System.Collections.Generic;

public class Materials : MonoBehaviour
{
    public List<Material> MaterialTemplates = new List<Material>();

    /// <summary>
    /// Returns the material template with the specific name, or the first template if none matches
    /// </summary>
    public Material GetMaterial(string name)
    {
        // With an empty list there is no fallback template, so callers must handle null.
        if (MaterialTemplates.Count == 0) return null;
        foreach(Material m in MaterialTemplates)
        {
            // The first match wins, so duplicate names resolve to the earliest entry.
            if (m.name == name) return m;
        }
        return MaterialTemplates[0];
    }
}
