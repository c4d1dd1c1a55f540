/*
 * Sprite setters that warn and do nothing on a null UISprite; SetSpriteName can also resize the
 * sprite to its pixel size.
 */
using UnityEngine;

public static class UISpriteExtension 
{
    public static void SetAtlas(this UISprite sprite, UIAtlas atals)
    {
        if (null == sprite)
        {
            Logger.LogWarning("Use a null UISprite object.");
            return;
        }
        sprite.atlas = atals;
    }
    public static void SetSpriteName(this UISprite sprite, string spriteName, bool isMakePrefect = false)
    {
        if (null == sprite)
        {
            Logger.LogWarning("Use a null UISprite object.");
            return;
        }
        sprite.spriteName = spriteName;
        if(isMakePrefect)
        {
            // Runs only after the new name is set, so the size comes from the new sprite.
            sprite.MakePixelPerfect();
        }
    }
}
