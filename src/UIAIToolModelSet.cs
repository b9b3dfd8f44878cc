/*
 * Maps two pairs of toggles to a model config: PBR as 1 or 0, and material as "Normal" or
 * "Geometry".
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Ex;

public class UIAIToolModelSet : MonoBehaviour
{
    [SerializeField] ToggleEx pbrToggle;
    [SerializeField] ToggleEx nopbrToggle;
    [SerializeField] ToggleEx materialToggle;
    [SerializeField] ToggleEx nomaterialToggle;

    internal (int pbr, string material) GetConfig()
    {
        // Only the first toggle of each pair is read; PBR off and material on give (0, "Normal").
        return (pbrToggle.isOn ? 1 : 0, materialToggle.isOn ? "Normal" : "Geometry");
    }

    internal void SetConfig(int pbr, string material)
    {
        // Any value other than 1 or "Normal" selects the second toggle of the pair.
        if (pbr == 1) { pbrToggle.isOn = true; } else { nopbrToggle.isOn = true; }
        if (material == "Normal") { materialToggle.isOn = true; } else { nomaterialToggle.isOn = true; }
    }
}
