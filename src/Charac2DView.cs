/*
 * Sets up a character portrait from two sprites: a body sprite from a named atlas, and a face
 * sprite that shares that atlas at a given offset. InitCharac must run before ChangeFace, which
 * swaps the face sprite, resizes it and activates the object.
 */
using UnityEngine;

public class Charac2DView : MonoBehaviour
{
    public const string BodyName = "Body";
    const string FolderName = "ScenarioPlay/{0}";

    [SerializeField]
    UISprite bodySprite;
    [SerializeField]
    UISprite faceSprite;

    public string AtlasName { get; private set; }

    public void InitCharac(string atlasName, Vector3 offset, UIWidget.Pivot pivot)
    {
        if(string.IsNullOrEmpty(atlasName))
        {
            Logger.LogWarning("[Charac2DView] atlasName is null or empty.");
            return;
        }

        // The atlas lookup runs only when the name differs from the last one applied; pivot, size
        // and transforms are reset on every call.
        if(atlasName != AtlasName)
        {            
            bodySprite.atlas = AtlasHolder.GetAtlas(atlasName);
            bodySprite.spriteName = BodyName;
        }

        bodySprite.rawPivot = pivot;
        bodySprite.MakePixelPerfect();
        bodySprite.transform.ResetTransform();

        faceSprite.atlas = bodySprite.atlas;
        faceSprite.rawPivot = pivot;
        faceSprite.transform.ResetTransform();
        faceSprite.cachedTransform.localPosition = offset;

        AtlasName = atlasName;
    }

    public void ChangeFace(string face)
    {
        faceSprite.spriteName = face;
        faceSprite.MakePixelPerfect();
        gameObject.SetActive(true);
    }
}
