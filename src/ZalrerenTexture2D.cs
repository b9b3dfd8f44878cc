/*
 * Holds a texture, an optional normal map, and a width and height that can be given or read from
 * the texture.
 */
using UnityEngine;
using UnityEngine.Events;

public class ZalrerenTexture2D
{
    public Texture2D texture;
    public Texture2D normal;
    public int width;
    public int height;

    public ZalrerenTexture2D() { }
    public ZalrerenTexture2D(Texture2D _texture, int w, int h, Texture2D _normal = null)
    {
        texture = _texture;
        width = w;
        height = h;
        normal = _normal;
    }
    /// <summary>
    /// Reads width and height from _texture itself, so _texture must not be null.
    /// </summary>
    public ZalrerenTexture2D(Texture2D _texture, Texture2D _normal = null)
    {
        texture = _texture;
        normal = _normal;
        width = _texture.width;
        height = _texture.height;
    }
}
