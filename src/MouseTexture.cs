using UnityEngine;

/// <summary>
/// This script responsible for setting default mouse texture
/// and changing it to any texture.
/// </summary>
public class MouseTexture : MonoBehaviour
{
    public Texture2D handTexture;
    public Texture2D mouseTexture;

    // Use this for initialization
    void Start()
    {
        //Adding Custom Event listiner
        EventManager.StartListening("HANDLE_CHANGE_MOUSE_TEXTURE", onChangeMouseTexture);
        Cursor.SetCursor(mouseTexture, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// Remove custom event listiner before destroying object
    /// </summary>
    private void OnDestroy()
    {
        EventManager.StopListening("HANDLE_CHANGE_MOUSE_TEXTURE", onChangeMouseTexture);
    }

    /// <summary>
    /// arg0[0] must be a MOUSETEXTURE value. An empty array or another type throws here.
    /// </summary>
    private void onChangeMouseTexture(object[] arg0)
    {
        MOUSETEXTURE type = (MOUSETEXTURE)arg0[0];

        switch(type)
        {
            case MOUSETEXTURE.DEFAULT:
                Cursor.SetCursor(mouseTexture, Vector2.zero, CursorMode.Auto);
                break;
            case MOUSETEXTURE.HAND:
                // A hotspot of Vector2.zero puts the click point at the texture's top-left corner.
                Cursor.SetCursor(handTexture, Vector2.zero, CursorMode.Auto);
                break;
            // Any unlisted value falls back to the system cursor.
            default:
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                break;
        }
    }
}

/// <summary>
/// The cursor textures MouseTexture can switch to.
/// </summary>
public enum MOUSETEXTURE
{
    DEFAULT,
    HAND
}
