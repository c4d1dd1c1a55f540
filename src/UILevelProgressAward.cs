/*
 * A popup listing level-progress awards for the first map. Two sprites act as a Normal/High
 * difficulty switch driven by horizontal drags. Start runs Init, which opens the show tween, hooks
 * the drag events, creates the grid whose callback fills each LevelProgressAwardItemShow, and then
 * shows Normal. Each change of difficulty goes through SetToggleState, which recolors the sprites
 * and rebuilds the grid from GlobalNetworkDB map data. OnClickBlock closes the popup with the hide
 * tween and then destroys it.
 */
using Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;
public class UILevelProgressAward : NetworkBehaviour
{
    #region Field
    public static string Path = "TipsLevelProgress";

    public UISprite Princess;
    public UISprite Otome;
    public UIGrid Grid;
    public UIScrollView ScrollView;
    public GameObject PanelRoot;
    public LevelProgressAwardItemShow TemplateItem;

    /// <summary>
    /// Holds the last drag delta from either sprite, so that OnDragOver can tell which way the drag
    /// went.
    /// </summary>
    private Vector2 direction;
    private EDifficulty m_currentDifficultyLevel = EDifficulty.Normal;

    private TweenControlTips m_TweenControl;

    private GridShowInfo<LevelProgressAwardItemShow, LevelProgress> m_gridInfo;
    #endregion
    #region MonoBehaviour
    private void Start()
    {
        Init();
    }
    #endregion
    #region Event
    public void Init()
    {
        m_TweenControl = TweenControlTips.ShowTweenControl(PanelRoot);
        SetUIEvent();

        m_gridInfo = new GridShowInfo<LevelProgressAwardItemShow, LevelProgress>(TemplateItem, Grid, ScrollView, null);

        // This runs once per cell. controller is assigned after InitUI, so InitUI cannot use it.
        m_gridInfo.InitCallback = delegate (LevelProgressAwardItemShow show, LevelProgress data)
        {
            show.InitUI(data);
            show.controller = this;
        };
        SetToggleState(m_currentDifficultyLevel);
    }

    /// <summary>
    /// 刷新奖励总览界面
    /// </summary>
    /// <param name="model"></param>
    private void InitGrid(EDifficulty diff)
    {
        int indx = 0;
        // Only the map at index 0 is read.
        OtomeMapData mapdata = GlobalNetworkDB.Instance.MapDatas[indx];

        //获得整个地图的奖励完成度
        List<int> awardDatas = mapdata.LevelProgresses[(int)diff];

        // Passed levels are added first, then the ids in the difficulty's progress list. An id
        // that appears in both is added twice.
        List<LevelProgress> levelprogress = new List<LevelProgress>();

        //find level which has awarded, but not take the awards
        foreach (var item in mapdata.Levels.Values)
        {
            // This check does not depend on diff, so the same passed levels are listed for both
            // difficulties.
            if (item.Progress == LevelProgressState.Pass)
            {
                LevelProgress progress = LevelProgressDB.Instance.GetLevelProgressById(item.ID);

                levelprogress.Add(progress);
            }
        }

        //这里是已经领取掉了奖品的了
        foreach (int id in awardDatas)
        {
            LevelProgress progress = LevelProgressDB.Instance.GetLevelProgressById(id);
            levelprogress.Add(progress);
        }

        UI_CommonLogic.ShowScrollGrid(m_gridInfo, levelprogress);
        return;
    }

    private void SetUIEvent()
    {
        UIEventListener.Get(Princess.gameObject).onDragOver = OnDragOver;
        UIEventListener.Get(Princess.gameObject).onDrag = OnDrag;
        UIEventListener.Get(Otome.gameObject).onDragOver = OnDragOver;
        UIEventListener.Get(Otome.gameObject).onDrag = OnDrag;
    }


    private void OnDrag(GameObject go, Vector2 delta)
    {
        direction = delta;
    }

    private void OnDragOver(GameObject go)
    {
        // A rightward drag (positive x) moves Normal to High, and a leftward drag moves High back
        // to Normal. A zero delta, or a drag toward the side already chosen, changes nothing.
        if (direction.x > 0)
        {
            if (m_currentDifficultyLevel == EDifficulty.Normal)
            {
                m_currentDifficultyLevel = EDifficulty.High;
                SetToggleState(m_currentDifficultyLevel);
            }
        }
        else if (direction.x < 0)
        {
            if (m_currentDifficultyLevel == EDifficulty.High)
            {
                m_currentDifficultyLevel = EDifficulty.Normal;
                SetToggleState(m_currentDifficultyLevel);
            }
        }
    }

    private void SetToggleState(EDifficulty diff)
    {
        // The selected side is drawn white and the other is dimmed to gray 177/255. Normal
        // highlights Otome and High highlights Princess.
        if (diff == EDifficulty.Normal)
        {
            Otome.color = Color.white;
            Princess.color = new Color(177 / 255.0f, 177 / 255.0f, 177 / 255.0f);
        }
        else
        {
            Princess.color = Color.white;
            Otome.color = new Color(177 / 255.0f, 177 / 255.0f, 177 / 255.0f);
        }
        InitGrid(diff);
    }

    public void OnClickBlock()
    {
        if (m_TweenControl != null)
        {
            // This acts only once Init has created the tween controller. The object is destroyed
            // after the hide tween finishes.
            m_TweenControl.HideTweenControl(() => { Destroy(gameObject); });
        }
    }
    #endregion
    #region Network
    private void OnAwardRsp(Protocol msg)
    {
    }
    #endregion
}
