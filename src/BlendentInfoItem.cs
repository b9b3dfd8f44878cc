/*
 * Shows a model name followed by a colon, and a texture name shortened by SetTextWithEllipsis.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlendentInfoItem : MonoBehaviour
{
    public Text textModel;
    public Text textTexture;

    public void Init(string modelName, string textureName)
    {
        this.textModel.text = modelName + ":";

        UIExtension.SetTextWithEllipsis(textTexture, textureName);
    }
}
