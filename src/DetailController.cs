/*
 * Shows an item-detail popup from a single shared instance that is loaded from the
 * "Template_Detail" prefab the first time it is needed. ShowItemDetail parses optional string
 * arguments, then ShowDetail looks up the item, plays the show tween and fills the panel through
 * SetDetailInfo. It then switches to the introduction tab or the source tab. Source rows are
 * UI_OriginShow clones kept in a pool and reused on later calls. PraseSourceData rewrites each
 * source's id array with the item id and the required count before a row displays it. OnBlockClick
 * plays the hide tween, deactivates the panel and raises OnClosed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetailController : MonoBehaviour {

    [SerializeField]
    private GameObject Detail;
    [SerializeField]
    private GameObject Introduction;
    [SerializeField]
    private GameObject Origin;
    [SerializeField]
    private UI_OriginShow TemplateOrigin;

    [SerializeField]
    private UILabel m_ItemNameLabel;

    [SerializeField]
    private UISprite m_ItemIconSprite;

    [SerializeField]
    private UILabel Number;

    [SerializeField]
    protected UI_StyleShow style1;

    [SerializeField]
    protected UI_StyleShow style2;

    [SerializeField]
    private UISprite[] mainAttrs;

    [SerializeField]
    private UISprite[] secondaryAttrs;

    [SerializeField]
    private List<UISprite> MainStyleGrade;

    [SerializeField]
    private List<UISprite> SecondStyleGrade;

    [SerializeField]
    private UISpecialStyleShow specialStyle1;

    [SerializeField]
    private UISpecialStyleShow specialStyle2;

    [SerializeField]
    private UILabel m_ItemIntroductionLabel;

    [SerializeField]
    private UIGrid m_StarLevelGrid;

    [SerializeField]
    private UIGrid OriginGrid;

    [SerializeField]
    private SpriteShowInfo SpriteShow;

    [SerializeField]
    private Vector3 GridPosition;

    /// <summary>
    /// Seven On and Off objects below show which of the two tabs is selected; ShowIntroduction and
    /// ShowOrigin set each pair in opposite states.
    /// </summary>
    UISprite[] StarSprites;

    /// <summary>
    /// Created by the first ShowDetail and replayed afterwards; while it is null OnBlockClick does
    /// nothing.
    /// </summary>
    TweenControlTips tweenCtrl;

    [SerializeField]
    GameObject IntroductionOn;

    [SerializeField]
    GameObject IntroductionOff;

    [SerializeField]
    GameObject OriginOn;

    [SerializeField]
    GameObject OriginOff;
    /// <summary>
    /// Shared instance loaded by ShowItemDetail when the reference is null; every later call reuses
    /// it.
    /// </summary>
    static DetailController detailCtrl;
    /// <summary>
    /// 所需物品的数量
    /// </summary>
    int needItemCount = 0;
    /// <summary>
    /// Pool of source rows; it grows only when an item has more sources than any earlier item, and
    /// rows are hidden before each refill.
    /// </summary>
    List<UI_OriginShow> templates = new List<UI_OriginShow>();
    #region 私有方法
    /// <summary>
    /// 显示道具详细信息
    /// </summary>
    /// <param name="item">Item Data</param>
    void SetDetailInfo(ItemData item)
    {
        // Origin stays active while rows are filled and is switched off again at the end;
        // ShowDetail chooses the visible tab afterwards.
        Introduction.gameObject.SetActive(false);
        Origin.gameObject.SetActive(true);

        if (item != null)
        {
            m_ItemNameLabel.text = item.name;
            m_ItemIconSprite.atlas = item.atlas;
            m_ItemIconSprite.spriteName = item.icoName;
            SpriteShow.Level = item.level;
            UI_CommonLogic.TwoStateSprites(SpriteShow);
            // The star grid moves right by 11.5 units per level below 5, e.g. level 3 gives
            // GridPosition plus (23, 0, 0).
            m_StarLevelGrid.transform.localPosition = GridPosition + new Vector3(11.5f * (5 - item.level), 0, 0);
            if (style1 != null && style2 != null)
            {
                // The second style badge is hidden when both styles are equal.
                style2.gameObject.SetActive(item.firstStyle != item.secondStyle);
                style1.Show(item.firstStyle);
                style2.Show(item.secondStyle);
            }
            List<StyleType> mainStylelist = ItemDB.Instance.GetMainSytleTypeById(item.id);
            // Each main style sets its background sprite and its grade sprite at the same index in
            // the two parallel collections.
            for (int i = 0; i < mainStylelist.Count; i++)
            {

                ItemScoreGrade grade = ItemDB.Instance.GetStyleTypeGradeById(item.id, mainStylelist[i]);

                mainAttrs[i].spriteName = ItemDB.Instance.GetStyleDataByType(mainStylelist[i]).VerBgSpriteName;
                MainStyleGrade[i].spriteName = ItemDB.Instance.GetSpriteByGrade(grade);
            }
            List<StyleType> seconedStylelist = ItemDB.Instance.GetSecondarySytleTypeById(item.id);
            for (int i = 0; i < seconedStylelist.Count; i++)
            {
                ItemScoreGrade grade = ItemDB.Instance.GetStyleTypeGradeById(item.id, seconedStylelist[i]);
                // Secondary styles beyond the available sprite slots are skipped rather than
                // shown.
                if (i < secondaryAttrs.Length)
                {
                    secondaryAttrs[i].spriteName = ItemDB.Instance.GetStyleDataByType(seconedStylelist[i]).VerBgSpriteName;
                }
                if (i < SecondStyleGrade.Count)
                {
                    SecondStyleGrade[i].spriteName = ItemDB.Instance.GetSpriteByGrade(grade);
                }
            }
            specialStyle1.Show(item.firstSpecialStyle);
            specialStyle2.Show(item.secondSpecialStyle);

            // Shows the owned count from the player's package data, or "0" when the package has no
            // entry; Number is optional, hence the Unity object checks.
            Item itemData = GameMainController.Instance.GetPackageNetData.GetItemById(item.id);
            if (itemData != null)
            {
                if (Number)
                {
                    Number.text = itemData.Count.ToString();
                }               
            }
            else
            {
                if (Number)
                    Number.text = "0";
            }
            // Hides every pooled row first, so rows left over from an item with more sources stay
            // hidden.
            for (int i = 0, max = templates.Count; i < max; i++)
            {
                templates[i].gameObject.SetActive(false);
            }
            ItemSourceInfo[] itemInfo = item.SourceInfos;
            if (itemInfo == null)
            {
                // A null source array returns here, so the rows are not repositioned, the intro
                // label is not set and Origin is not switched off at the end.
                return;
            }
            UI_OriginShow itemOriginShow = null;
            // Runs to Length inclusive: with 2 sources it fills rows 0 and 1 and breaks at i == 2;
            // with an empty array it runs once with a default ItemSourceInfo and then breaks at
            // the bottom.
            for (int i = 0; i <= itemInfo.Length; i++)
            {
                if (itemInfo.Length != 0 && itemInfo.Length == i) break;

                if (templates.Count > i)
                {
                    itemOriginShow = templates[i];
                }
                else
                {
                    // Clones a new row from TemplateOrigin when the pool has none left, and adds
                    // it to the pool for reuse.
                    itemOriginShow = UnityEngine.Object.Instantiate(TemplateOrigin) as UI_OriginShow;
                    templates.Add(itemOriginShow);
                }
                OriginGrid.AddChild(itemOriginShow.transform);
                itemOriginShow.transform.localPosition = Vector3.zero;
                itemOriginShow.transform.localScale = TemplateOrigin.transform.localScale;
                ItemSourceInfo info = itemInfo.Length != 0 ? itemInfo[i] : new ItemSourceInfo();
                // The source's id array is rewritten before Show reads it.
                PraseSourceData(item.id, info);
                itemOriginShow.Show(info);
                TemplateOrigin.gameObject.SetActive(false);
                itemOriginShow.SetShield();
                // The intro text is only assigned inside this loop, so it is set only when at
                // least one row is filled.
                m_ItemIntroductionLabel.text = item.tips;
                if (itemInfo.Length == 0) break;


            }
            OriginGrid.Reposition();
        }
        else
        {
            Logger.LogError("Method ShowDetailInfo's parameter 'item' is null in UI_ItemDetail.");
        }
        Origin.gameObject.SetActive(false);
    }
    /// <summary>
    /// Replaces InternalSrcIds on the given source according to its scene. With item 1001 and
    /// needItemCount 3, Mall becomes {1001, 3}, MatchMall and TreasureBoxMall become {first id, 3},
    /// and Map becomes {first id, 1001, 3}. The last three change only when an id array is already
    /// present, and other scenes are left as they are.
    /// </summary>
    void PraseSourceData(int itemId, ItemSourceInfo itemShowInfo)
    {
        switch (itemShowInfo.SrcScene)
        {
            case SourcePath.Mall:
                //商城的话 id为商城id 商品id
                itemShowInfo.InternalSrcIds = new int[] { itemId, needItemCount };
                break;
            case SourcePath.MatchMall:
                //比武商场 商品id
                if (itemShowInfo != null && itemShowInfo.InternalSrcIds.Length != 0)
                    itemShowInfo.InternalSrcIds = new int[] { itemShowInfo.InternalSrcIds[0], needItemCount };
                break;
            case SourcePath.TreasureBoxMall:
                //神秘商场 商品id
                if (itemShowInfo != null && itemShowInfo.InternalSrcIds.Length != 0)
                    itemShowInfo.InternalSrcIds = new int[] { itemShowInfo.InternalSrcIds[0], needItemCount };
                break;

            case SourcePath.Map:
                //地图 关卡id，目标道具id 
                if (itemShowInfo != null && itemShowInfo.InternalSrcIds.Length != 0)
                    itemShowInfo.InternalSrcIds = new int[] { itemShowInfo.InternalSrcIds[0], itemId, needItemCount };
                break;
            default:
                break;
        }
    }
    #endregion

    #region 公共方法
    private void OnDestroy()
    {
        // Unloads the detail prefab asset by name when this panel is destroyed.
        ResourceMgr.UnloadAsset(AssetManage.AssetType.AssetPrefab, "Template_Detail");
    }
    /// <summary>
    /// One string sets whether sources show; two strings also set the required count; any other
    /// count of strings is ignored. The TryParse calls write false or 0 when parsing fails, e.g.
    /// ("true", "x") shows sources with a count of 0.
    /// </summary>
    public static DetailController ShowItemDetail(int itemId, params string[] infos)
    {
        if (detailCtrl == null)
        {
            detailCtrl = ResourceMgr.LoadAsset<DetailController>(AssetManage.AssetType.Prefab, "Template_Detail");
        }
        bool IsShowSource = false;
        if (infos != null)
        {
            if (infos.Length == 1)
            {
                bool.TryParse(infos[0], out IsShowSource);
            }
            if (infos.Length == 2)
            {
                bool.TryParse(infos[0], out IsShowSource);
                int.TryParse(infos[1], out detailCtrl.needItemCount);
            }
        }
        detailCtrl.ShowDetail(itemId, IsShowSource);
        return detailCtrl;
    }

    public static void CloseItemDetail()
    {
        // Does nothing when no detail panel has been loaded yet.
        if (detailCtrl == null)
        {
            return;
        }
        detailCtrl.OnBlockClick();
    }
    /// <summary>
    /// 显示详细信息
    /// </summary>
    /// <param name="itemId">物品</param>
    public void ShowDetail(int itemId,bool isShowOrigin = false)
    {
        // Returns without showing anything when GlobalFunc.CheckField rejects ItemDB.Instance.
        if (!GlobalFunc.CheckField("DetailController.ShowDetail", ItemDB.Instance))
        {
            return;
        }
        // A null item still opens and animates the panel; SetDetailInfo then logs an error instead
        // of filling it.
        ItemData item = ItemDB.Instance.GetItemById(itemId);
        gameObject.SetActive(true);
        // The first show creates the tween controller on Detail; later shows replay the same
        // controller.
        if (null == tweenCtrl)
        {
            tweenCtrl = TweenControlTips.ShowTweenControl(Detail);
        }
        else
        {
            tweenCtrl.ShowTweenControl();
        }
        SetDetailInfo(item);
        if (isShowOrigin)
        {
            ShowOrigin();
        }
        else
        {
            ShowIntroduction();
        }
    }

 
    #endregion
    /// <summary>
    /// Raised after the hide tween finishes, not when the close is requested.
    /// </summary>
    public event System.Action OnClosed;
    /// <summary>
    /// 显示详细信息
    /// </summary>
    public void ShowIntroduction()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        Introduction.gameObject.SetActive(true);
        IntroductionOn.SetActive(true);
        IntroductionOff.SetActive(false);
        Origin.gameObject.SetActive(false);
        OriginOn.SetActive(false);
        OriginOff.SetActive(true);

    }

    /// <summary>
    /// 显示道具来源列表
    /// </summary>
    public void ShowOrigin()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        Introduction.gameObject.SetActive(false);
        IntroductionOn.SetActive(false);
        IntroductionOff.SetActive(true);
        Origin.gameObject.SetActive(true);
        OriginOn.SetActive(true);
        OriginOff.SetActive(false);
    }

    public void OnBlockClick()
    {
        if (tweenCtrl == null)
        {
            return;
        }
        // Deactivation and the OnClosed event both wait for the hide tween's completion callback.
        tweenCtrl.HideTweenControl(() =>
        {
            gameObject.SetActive(false);
            GlobalFunc.InvokeCallback(OnClosed);
        });
    }
}
