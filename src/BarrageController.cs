/*
 * Sends and receives in-scenario barrage subtitles. AddContent sends an AddSubtitleReq, and the
 * server's reply arrives in OnSubtitleAddRsp, which inserts the returned subtitle into the
 * scenario's barrage display. OnSubtitleAppendNtf stores subtitles announced by notification in
 * GlobalNetworkDB. Both handlers are registered in Start.
 */
using UnityEngine;

using Protocols;
/// <summary>
/// 弹幕系统Controller
/// </summary>
public class BarrageController : NetworkBehaviour
{
    #region MemeberVariables
    /// <summary>
    /// UI控制器
    /// </summary>
    [SerializeField]
    UI_Barrage m_UIController;

    /// <summary>
    /// Read through ScenarioController.Instance on every access, so a live scenario controller is
    /// required.
    /// </summary>
    private UI_BarrageShow m_BarrageShow { get {return ScenarioController.Instance.BarrageShow;} }
    #endregion

    #region PublicMethods
    /// <summary>
    /// 用户发送一个新的弹幕请求
    /// </summary>
    /// <param name="newsubtitleinfo"></param>
    public void AddContent(SubtitleInfo newsubtitleinfo)
    {
        // Empty subtitles send nothing, and neither does any game state other than Scenario.
        if (!string.IsNullOrEmpty(newsubtitleinfo.Subtitle))
        {
            if (GameMainController.Instance.CurGameState != GameState.Scenario)
            {
                return;
            }

            AddSubtitleReq addMessage = new AddSubtitleReq();
            addMessage.Subtitle = newsubtitleinfo;

            NetworkLogic.SendProto(addMessage, false);
        }
    }

    /// <summary>
    /// 显示发送面板
    /// </summary>
    public void ShowSendView()
    {
        // The first child holds the send panel and is activated before the UI controller switches
        // to its send view.
        transform.GetChild(0).gameObject.SetActive(true);
        m_UIController.SetSendView(true);
    }
    /// <summary>
    /// 隐藏发送面板
    /// </summary>
    public void HideSendView()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        
        m_BarrageShow.IsOpenSendBarrage = false;
        m_UIController.SetSendView(false);
    }

    #region NetMsg
    /// <summary>
    /// 添加弹幕后的服务端反馈
    /// </summary>
    /// <param name="proto">协议信息</param>
    void OnSubtitleAddRsp(Protocol proto)
    {
        AddSubtitleRsp subTitleAdd = (AddSubtitleRsp)proto.GetBody();
        if (subTitleAdd != null)
        {
            SubtitleInfo newSubTitle = subTitleAdd.Subtitle;
            m_BarrageShow.InsertNewBarrageItem(newSubTitle);
        }
        else
        {
            Logger.LogError("OnSubtitleAddRsp接受到无效参数");
        }
        // The send flag is cleared even when the reply body is null.
        m_BarrageShow.IsOpenSendBarrage = false;
    }

    /// <summary>
    /// 收到了一个通知弹幕字幕被加入列表
    /// </summary>
    /// <param name="proto"></param>
    void OnSubtitleAppendNtf(Protocol proto)
    {
        AppendSubtitleNtf appendNtfrsp = (AppendSubtitleNtf)proto.GetBody();
        if (appendNtfrsp != null)
        {
            if (appendNtfrsp.Subtitle != null)
            {
                SubtitleInfo newSubTitle = appendNtfrsp.Subtitle;
                // Notified subtitles go only into the data store. Unlike OnSubtitleAddRsp, nothing
                // is inserted into the display here.
                GlobalNetworkDB.Instance.AddSubtitleData(newSubTitle);
            }
        }
    }

    #endregion
    #endregion  
    #region MessageHandlers
    void Start()
    {
        AddNetworkHandler(ProtoID.CMD_SUBTITLE_ADD_RSP, OnSubtitleAddRsp);
        AddNetworkHandler(ProtoID.CMD_SUBTITLE_APPEND_NTF, OnSubtitleAppendNtf);
    }
    #endregion
}
