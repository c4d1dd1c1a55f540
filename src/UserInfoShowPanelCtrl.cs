/*
 * Fills the player's own profile panel from a GetSelfBoardInfoRsp and game-wide data: name,
 * display ID, level, experience, VIP grade, collection counts, story progress for two difficulties
 * and custom suit slots. Any label left unassigned is skipped. Story progress comes from the
 * highest level reported by GameMainController, and a scan of the map data is used when that level
 * is -1. The settings and email buttons hide the panel and pass ShowPanel onward; on the email
 * path the hall's mail menu receives it through the ShowEmail message.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class UserInfoShowPanelCtrl : MonoBehaviour 
{
    [SerializeField]
    private UILabel UserNameLab;
    [SerializeField]
    private UILabel UserIDLab;
    [SerializeField]
    private UILabel UserLevel;
    [SerializeField]
    private UISlider ExpSlider;
    [SerializeField]
    private UILabel ExpProgress;
    [SerializeField]
    private UILabel AllCollectionLab;
    [SerializeField]
    private UILabel SuitCollectionLab;
    [SerializeField]
    private UILabel GirlProgressLab;
    [SerializeField]
    private UILabel PrintProgressLab;
    [SerializeField]
    private GameObject ObjectPanel;

    public SettingCtrl settingGameObject;

    [SerializeField]
    private List<UI_CustonSuit> Suits;
    [SerializeField]
    private UISpriteNumber vipNumber;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static UserInfoShowPanelCtrl instance;

    void Awake()
    {
        instance = this;
    }

    public void InitUserInfoPanel(GetSelfBoardInfoRsp rsp)
    {
        //角色名
        if (UserNameLab)
        {
            UserNameLab.text = GameMainController.Instance.UserInfo.RoleName;
        }

        //ID号
        if (UserIDLab)
        {
            // The display ID keeps the low 40 bits of RoleId and adds 100000, so a RoleId of 5
            // shows as 100005.
            UserIDLab.text = ((System.Convert.ToInt64(GameMainController.Instance.UserInfo.RoleId) & 0xFFFFFFFFFF) + 100000).ToString();
        }

        if (ExpSlider)
        {
            float needExp = GameMainController.Instance.MainActorAttr.Experience - UpgradeExpDB.Instance.getUpGradeExp(GameMainController.Instance.MainActorAttr.Level).UpLevelTotalExp;
            float upLevelExp = UpgradeExpDB.Instance.getUpGradeExp(GameMainController.Instance.MainActorAttr.Level).UpLevelExp;
            // Uses the same in-level ratio as the hall's experience bar, but without the starting
            // offset.
            ExpSlider.value = needExp/ upLevelExp;

            // The text truncates both values to ints, so 120.7 of 300 shows as 120/300.
            ExpProgress.text = string.Format("{0}/{1}", (int)needExp, (int)upLevelExp);
        }

        if (UserLevel)
        {
            UserLevel.text = GameMainController.Instance.MainActorAttr.Level.ToString();
        }

        //收藏服饰
        if(AllCollectionLab)
        {
            int ItemDataCount = 0 ;
            foreach (ItemData data in ItemDB.Instance.items)
            {
                // Only item types below Suit that are flagged isInCloset count toward the total;
                // the owned count is the player's ClothesCount.
                if (data.type >= EItemType.Suit)
                { continue; }
                else
                {
                    if (data.isInCloset == true)
                    {
                        ItemDataCount++ ; 
                    }
                }
            }

            int NowHaveCount = GameMainController.Instance.MainActorAttr.ClothesCount ; 
            AllCollectionLab.text = string.Format("{0}/{1}", NowHaveCount, ItemDataCount);
        }

        if (SuitCollectionLab)
        {
            int HaveSuitCount = 0;
            int AllSuitCount = 0;
            if (rsp.states != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<int, int> i in rsp.states)
                {
                    SuitData sd = SuitdataDB.Instance.GetSuitData(i.Key);
                    // Only suits whose SuitData has IsPhoto == 1 are counted, and a nonzero state
                    // marks a suit as owned, so states {1:1, 2:0} with both photo suits give 1/2.
                    if (sd != null && sd.IsPhoto == 1)
                    {
                        AllSuitCount++;
                        if (i.Value != 0)
                        {
                            HaveSuitCount++;
                        }
                    }
                }
            }
            SuitCollectionLab.text = string.Format("{0}/{1}", HaveSuitCount, AllSuitCount);
        }

        if (GirlProgressLab)
        {
            // Normal difficulty feeds the girl progress label and High feeds the print one.
            SetLabProgress(GirlProgressLab, EDifficulty.Normal);
        }

        if (PrintProgressLab)
        {
            SetLabProgress(PrintProgressLab, EDifficulty.High);
        } 

        if (vipNumber)
        {
            vipNumber.ShowNumber(GameMainController.Instance.MainActorAttr.VIPGrade.ToString());
        }

        ShowMySuits(rsp);
    }

    void ShowMySuits(GetSelfBoardInfoRsp rsp)
    {
        // Each UI slot is filled in order. A slot with a server entry shows that suit, looked up
        // by its SuitId and numbered from 1, and slots past the end of the list get null.
        List<SuitData> suitList = GlobalNetworkDB.Instance.SeriliseCustomSuitData(rsp);
        if (Suits.Count != 0)
        {
            int vipGrade = GameMainController.Instance.MainActorAttr.VIPGrade;
            for (int i = 0; i < Suits.Count; i++)
            {
                UI_CustonSuit suitshow = Suits[i];
                if(suitList.Count > i)
                {
                    SuitData data = GlobalNetworkDB.Instance.GetCustomSuitDataByIndex(suitList[i].SuitId);
                    if(data != null)
                    {
                        suitshow.ShowSuit(data, vipGrade, i+1);
                    }
                    else
                    {
                        // A suit that cannot be found is only logged, and that slot is left as it
                        // was.
                        Logger.Log("CostomSuitData is null, index = " + suitList[i].SuitId);
                    }
                    continue;
                }
                suitshow.ShowSuit(null, vipGrade, (i + 1));
            }
        }
    }

    void SetLabProgress(UILabel lab, EDifficulty diffcult)
    {
         int levelID = 1;
         int mapID = 1;
         // The initial values of 1 are always overwritten by the out parameters.
         GameMainController.Instance.GetMaxLvelInfo(diffcult, out levelID, out mapID);

         LevelData levelData = LevelDB.Instance.GetLevelById(levelID);
        if (levelData != null)
        {
            //根据levelId取得章节关卡数据
            lab.text = string.Format("{0}-{1}", levelData.ChapterId, levelData.LevelId);
        }
        else
        {
            // A level ID with no LevelData is shown as 1-1.
            lab.text = string.Format("{0}-{1}", 1, 1);
        }

        // When GetMaxLvelInfo returns -1, the label set above is replaced by the result of the map
        // scan.
        if (levelID == -1)
        {
            int chapterId1 = 1 ;
            levelID = 1 ; 
            GetPassLevelState(diffcult, out chapterId1, out levelID);
            lab.text = string.Format("{0}-{1}", chapterId1, levelID);
        }
    }

    /// <summary>
    /// Walks the maps in ascending ID order and returns the first map whose state for this
    /// difficulty is passedlevels, or the NowMaxMapId map when its state is passed. When no map
    /// matches, it returns the FirstMapId constant and the difficulty's first level constant.
    /// </summary>
    void GetPassLevelState(EDifficulty difficultyType, out int mapId, out int levelId)
    {
        int firstLevelId = difficultyType == EDifficulty.High ? ConstValueDB.Instance.GetConstByKey("FirstPrincessLevelId") : ConstValueDB.Instance.GetConstByKey("FirstGirlLevelId");
        int firstMapId = ConstValueDB.Instance.GetConstByKey("FirstMapId");
        int nowMaxMapId = ConstValueDB.Instance.GetConstByKey("NowMaxMapId");
        // map data
        List<int> mapIdlist = new List<int>(GlobalNetworkDB.Instance.MapDatas.Keys);
        // Subtracting y from x sorts the IDs in ascending order.
        mapIdlist.Sort((x, y) => { return x - y; });
        for (int i = 0; i < mapIdlist.Count; i++)
        {
            OtomeMapData data;
            GlobalNetworkDB.Instance.MapDatas.TryGetValue(mapIdlist[i], out data);

            if (data != null)
            {
                // Normal reads MaidenState; every other difficulty reads PrincessState.
                State state = difficultyType == EDifficulty.Normal ? data.MaidenState : data.PrincessState;

                if (state == State.passedlevels)
                {
                    mapId = mapIdlist[i];
                    levelId = GetLevelId(data, difficultyType);
                    return;
                }

                if (mapIdlist[i] == nowMaxMapId && state == State.passed)
                {
                    mapId = nowMaxMapId;
                    levelId = GetLevelId(data, difficultyType);
                    return;
                }
                continue;
            }
        }

        mapId = firstMapId;
        levelId = firstLevelId;

    }

    /// <summary>
    /// Picks the highest level key whose Difficulties equals the difficulty's int value and returns
    /// that level's LevelNo, so matching keys 3 and 5 give the LevelNo of key 5. When nothing
    /// matches, key 0 is looked up instead, and if it is absent the first level constant is
    /// returned.
    /// </summary>
    private int GetLevelId(OtomeMapData mapdata, EDifficulty difficultyType)
    {
        //首关 
        int firstLevelId = difficultyType == EDifficulty.High ? ConstValueDB.Instance.GetConstByKey("FirstPrincessLevelId") : ConstValueDB.Instance.GetConstByKey("FirstGirlLevelId");

        int levelMaxNo = 0; 
        foreach (var data in mapdata.Levels)
        {
            if ((int)difficultyType == data.Value.Difficulties)
            {
                levelMaxNo = levelMaxNo >= data.Key ? levelMaxNo : data.Key;
            }
        }
        OtomeLevel level;
        mapdata.Levels.TryGetValue(levelMaxNo, out level);
        return level == null ? firstLevelId : level.LevelNo;
    }


    void OnDestroy()
    {
        instance = null;
        // The panel prefab is unloaded by name as the panel is destroyed.
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, "UI_UserInfoPanel");
    }

    public void HidePanel()
    {
        TweenControlTips.HideTweenControl(ObjectPanel);
    }

    public void ShowPanel()
    {
        TweenControlTips.ShowTweenControl(ObjectPanel);
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void OnClickSettingInfo()
    {
        HidePanel();
        if (settingGameObject != null)
        {
            // The settings panel is moved under this panel and handed ShowPanel so it can bring
            // this panel back.
            settingGameObject.transform.parent = this.gameObject.transform;
            GlobalFunc.ResetTransform(settingGameObject.transform);
            settingGameObject.ShowSettingPanel(ShowPanel);
        }
    }

    /// <summary>
    /// 邮件
    /// </summary>
    public void OnClickEmailPanel()
    {
        HidePanel();
        // The hall's OnClickMailFromUserInfo stores ShowPanel and runs it once the mail menu is
        // dismissed through its blocking layer.
        Messenger<UserInfoMsg>.Broadcast(UserInfoMsg.ShowEmail, ShowPanel);
    }
}
