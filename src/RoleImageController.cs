/*
 * Holds up to four 2D character views for a scenario, one per slot (left, right and their pets),
 * each parented under the matching Transform. ShowImage loads a view into a slot when the slot is
 * empty or its view uses a different atlas, then sets the face; HideImage deactivates a slot's
 * view. Loaded prefab names are recorded in an AssetNameCache and unloaded when this component is
 * destroyed.
 */
using Otome;
using UnityEngine;

public class RoleImageController : MonoBehaviour
{
    public Transform Left;
    public Transform Right;
    public Transform LeftPet;
    public Transform RightPet;

    private Charac2DView left;
    private Charac2DView right;
    private Charac2DView leftPet;
    private Charac2DView rightPet;

    /// <summary>
    /// Name of the prefab loaded for every slot.
    /// </summary>
    public string CharacTmp = "Charac2D";

    private AssetNameCache assetCache = new AssetNameCache();

    /// <summary>
    /// Maps a slot to its stored view; any value other than the four slots logs a warning and
    /// returns null.
    /// </summary>
    private Charac2DView GetCharac(ScenarioCharac2DPos position)
    {
        switch (position)
        {
            case ScenarioCharac2DPos.Left:
                {
                    return left;
                }
            case ScenarioCharac2DPos.Right:
                {
                    return right;
                }
            case ScenarioCharac2DPos.LeftPet:
                {
                    return leftPet;
                }
            case ScenarioCharac2DPos.RightPet:
                {
                    return rightPet;
                }
        }
        Logger.LogWarning("use None to get character position.");
        return null;
    }

    public void SetCharacInfo(ScenarioCharacter info, ScenarioCharac2DPos position)
    {
        // One prefab serves all slots; the cache records its name so OnDestroy can unload it.
        var data = ResourceMgr.LoadAsset<Charac2DView>(AssetManage.AssetType.Prefab, CharacTmp);
        assetCache.Cache(AssetManage.AssetType.Prefab, CharacTmp);
        // The slot's old view is destroyed before the new one takes its place.
        switch (position)
        {
            case ScenarioCharac2DPos.Left:
                {
                    if (left != null) Destroy(left.gameObject);
                    left = data;
                    ResetParent(data.transform, Left);

                    break;
                }
            case ScenarioCharac2DPos.Right:
                {
                    if (right != null) Destroy(right.gameObject);
                    right = data;
                    ResetParent(data.transform, Right);
               
                    break;
                }
            case ScenarioCharac2DPos.LeftPet:
                {
                    if (leftPet != null) Destroy(leftPet.gameObject);
                    leftPet = data;
                    ResetParent(data.transform, LeftPet);
                
                    break;
                }
            case ScenarioCharac2DPos.RightPet:
                {
                    if (rightPet != null) Destroy(rightPet.gameObject);
                    rightPet = data;
                    ResetParent(data.transform, RightPet);
                    break;
                }
        }
        // Left-side slots get a bottom-left pivot and the left face offset, right-side slots a
        // bottom-right pivot and the right offset. A position outside the four slots also takes
        // bottom-right, but the view is then stored in no slot.
        var pivot = (position == ScenarioCharac2DPos.Left || position == ScenarioCharac2DPos.LeftPet) ? UIWidget.Pivot.BottomLeft : UIWidget.Pivot.BottomRight;
        data.InitCharac(info.AtlasName, pivot != UIWidget.Pivot.BottomLeft ? info.FaceOffsetRight : info.FaceOffsetLeft, pivot);
    }

    public void ShowImage(ScenarioCharacter info, string face, ScenarioCharac2DPos position)
    {
        Charac2DView character = GetCharac(position);
        // A slot showing atlas A is rebuilt when info names atlas B: SetCharacInfo destroys the
        // old view and stores a new one.
        if (null == character || character.AtlasName != info.AtlasName)
        {
            this.SetCharacInfo(info, position);
            character = GetCharac(position);
        }
        // The view is still null when the position isn't one of the four slots.
        if (null == character)
        {
            return;
        }
        if (string.IsNullOrEmpty(face))
        {
            Logger.LogWarning(string.Format("There is no face config for {0}", info.CharacName));
            // An empty face falls back to "Normal" after the warning.
            face = "Normal";
        }
        character.ChangeFace(face);
    }

    public void HideImage(ScenarioCharac2DPos position)
    {
        Charac2DView character = GetCharac(position);
        if (null == character)
        {
            return;
        }
        // The view is deactivated, not destroyed, so it stays in its slot.
        character.gameObject.SetActive(false);
    }

    private void ResetParent(Transform child, Transform parent)
    {
        child.parent = parent;
        // Parenting comes first so the reset applies under the new parent.
        GlobalFunc.ResetTransform(child);
    }

    private void OnDestroy()
    {
        assetCache.UnloadAll();
    }
}
