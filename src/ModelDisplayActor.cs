/*
 * Role that previews one clothing item at a time through a dress kit created in InitRoleInfo.
 * InitDressKit must run to completion before DisplayItemInfo is used, and Destroy unloads the
 * kit's assets before the base class destroys the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModelDisplayActor : RoleCreation.Role
{
    private RoleCreation.ClothesItemDresskit ClothesDrssKit;
    /// <summary>
    /// Id of the item last requested; DoDisplayNothing sets it to 0, so the next request for any
    /// nonzero id loads again.
    /// </summary>
    private int curDressItemId;

    public ModelDisplayActor()
    {
    }
    
    public override void InitRoleInfo(RoleCreation.RoleOrder order, GameObject body)
    {
        base.InitRoleInfo(order, body);
        ClothesDrssKit = new RoleCreation.ClothesItemDresskit(this);
    }

    public SkinnedMeshRenderer GetCurDisplayMeshRender()
    {
        // With no current extractor there is no item on display, so null is returned even if
        // CurDisplayMesh still holds an older value.
        if (ClothesDrssKit.curMakeUpExtrator == null)
        {
            return null;
        }
        return ClothesDrssKit.CurDisplayMesh;
    }

    public System.Collections.IEnumerator InitDressKit()
    {
        System.Collections.IEnumerator itor = ClothesDrssKit.InitKit();
        while (itor.MoveNext())
            yield return null;
    }

    public void DoDisplayNothing()
    {
        ClothesDrssKit.DoSelectNothing();
        curDressItemId = 0;
    }

    public System.Collections.IEnumerator DisplayItemInfo(FittingItemInfo item)
    {
        // A repeated request for the same id returns at once, so reselecting an item does not
        // reload it; the id is stored before loading starts.
        if (curDressItemId == item.itemid)
            yield break;
        curDressItemId = item.itemid;
        System.Collections.IEnumerator itor = ClothesDrssKit.LoadItemPart(item.type, item.resName);
        while (itor.MoveNext())
            yield return null;
    }

    public override void Destroy()
    {
        ClothesDrssKit.UnloadAssets();
        base.Destroy();
    }
}
