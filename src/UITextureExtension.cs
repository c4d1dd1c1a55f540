/*
 * Assigns a texture to a UITexture, warning on null and optionally snapping it to pixel size.
 */
using UnityEngine;

public static class UITextureExtension 
{
    public static void SetTexture(this UITexture uiTex, Texture tex, bool isMakePerfect = false)
    {
        if (null == uiTex)
        {
            Logger.LogWarning("Use a null UITexture object.");
            return;
        }
        uiTex.mainTexture = tex;
        if (isMakePerfect)
        {
            uiTex.MakePixelPerfect();
        }
    }
}
