/*
 * Shows a suit reward hint on the chapter map, using the suit's name and description texture from
 * the suit table. The texture name is cached so OnDestroy can unload it, and a click reports the
 * suit id given to InitInfo.
 */
using UnityEngine;
using AssetManage;

/// <summary>
/// 章节UI地图显示界面的奖励信息提示
/// </summary>
public class UISociatyMapChapterAwardItem : MonoBehaviour
{
    public UILabel TitleDesLab;
    public UITexture bgIcon;
    public Transform AnchorTransform;
    System.Action<int> ClickHandler;
    int CurSuitId;
    AssetNameCache assetCache = new AssetNameCache();
    void OnDestroy(){
        assetCache.UnloadAll();
    }
    public void InitInfo(int suitId)
    {
        gameObject.SetActive(true);
        CurSuitId = suitId;
        SuitData suitData = SuitdataDB.Instance.GetSuitData(suitId);
        // An unknown suit leaves the item active with its label and texture unchanged, while the
        // id is still kept for clicks.
        if (suitData == null)
            return;
        TitleDesLab.text = suitData.SuitName;
        bgIcon.mainTexture =  ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture,suitData.DesSpriteName);
        assetCache.Cache(AssetManage.AssetType.Texture, suitData.DesSpriteName);
    }

    public void RegClickAction(System.Action<int> clickHandler)
    {
        ClickHandler = clickHandler;
    }

    public void OnItemClick()
    {
        GlobalFunc.InvokeDelegate(ClickHandler, CurSuitId);
    }
}
