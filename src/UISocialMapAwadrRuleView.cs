/*
 * Shows a reward-rules panel with two lists, union rank rewards and self rank rewards, built from
 * one combined array. ShowRuleView builds both grids only on its first call, then places the
 * second title below the union grid based on that grid's child count. Later calls only replay the
 * show tween. The item callback sends each entry to UnionGrid or SelfGrid by its runtime type, so
 * order in the combined array sets the order inside each grid. OnHideClick runs the hide tween and
 * passes the BackHandler invocation as its completion callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Otome.SocialDatas;
using UnityEngine;

public class UISocialMapAwadrRuleView : MonoBehaviour
{
    public Transform titleLab1;
    public Transform title2;
    /// <summary>
    /// Extra vertical gap, in local units, subtracted when placing title2 below the union grid.
    /// </summary>
    public int betWeenGridHeight;
    public UIGrid UnionGrid;
    public UIGrid SelfGrid;
    public UISociatyAwardRuleItem awardRuleItemPrefab;
    private List<UISociatyAwardRuleItem> cachedItems = new List<UISociatyAwardRuleItem>();
    private BasicShowInfo<UISociatyAwardRuleItem, SociatyCommonAwardData> rankAwardInfo;
    public Action BackHandler;
    private bool IsInited;

    private void InitRankInfo()
    {
        if (rankAwardInfo == null)
        {
            rankAwardInfo = new BasicShowInfo<UISociatyAwardRuleItem, SociatyCommonAwardData>(awardRuleItemPrefab, cachedItems);
            // An entry that is neither data type gets no view setup and joins no grid, but its
            // transform is still reset.
            rankAwardInfo.InitCallback = (item, data) =>
            {
                SociatyRankAwardData rankawrad = data as SociatyRankAwardData;
                if (rankawrad != null)
                {
                    item.ShowSocialAwardView(rankawrad);
                    UnionGrid.AddChild(item.transform);
                }
                else
                {
                    SociatySelfRankAwarData selfAward = data as SociatySelfRankAwarData;
                    if (selfAward != null)
                    {
                        item.ShowSelfRankInfo(selfAward);
                        SelfGrid.AddChild(item.transform);
                    }
                }
                item.transform.ResetTransform();
            };
        }
    }

    public void ShowRuleView(List<SociatyRankAwardData> unionRankDatas, List<SociatySelfRankAwarData> selfRankDatas)
    {
        // Guards the one-time build: lists passed on later calls are not shown, and only the tween
        // below runs again.
        if (!IsInited)
        {
            InitRankInfo();
            IsInited = true;
            SociatyCommonAwardData[] items = AppendListData(unionRankDatas, selfRankDatas);
            UI_CommonLogic.ShowBasicListItem(rankAwardInfo, items);
            // Places title2 under the union grid using UnionGrid's current child count. Example:
            // titleLab1 at y = 0, 3 union rows, cellHeight 80 and betWeenGridHeight 40 give y = 0
            // - 240 - 40 = -280, with x and z unchanged.
            title2.localPosition = new Vector3(title2.localPosition.x, titleLab1.transform.localPosition.y - UnionGrid.transform.childCount * UnionGrid.cellHeight - betWeenGridHeight, title2.localPosition.z);
        }
        TweenControlTips.ShowTweenControl(gameObject);
    }

    /// <summary>
    /// Concatenates all union entries first, then all self entries, into one array of the shared
    /// base type.
    /// </summary>
    private SociatyCommonAwardData[] AppendListData(List<SociatyRankAwardData> unionRankDatas, List<SociatySelfRankAwarData> selfRankDatas)
    {
        List<SociatyCommonAwardData> items = new List<SociatyCommonAwardData>();
        for (int i = 0; i < unionRankDatas.Count; i++)
        {
            items.Add(unionRankDatas[i]);
        }
        for (int i = 0; i < selfRankDatas.Count; i++)
        {
            items.Add(selfRankDatas[i]);
        }
        return items.ToArray();
    }


    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            GlobalFunc.InvokeDelegate(BackHandler);
        });
    }
}
