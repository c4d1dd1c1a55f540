/*
 * Connects the ScenarioController on the same GameObject to the scenario UI: the dialog panel with
 * its typewriter effect, the next and choice click colliders, the branch dialog, character images,
 * and the skip, exit and barrage controls. Start must run before the other methods, because it
 * fetches ScenarioController into m_LogicCtrl, hides every panel and loads the barrage prefab,
 * which OnDestroy unloads. Dialog text starts typing after a delay through the showDialogText
 * coroutine. A click either finishes the typing or, once the talk is finished, tells the logic to
 * advance.
 */
using Otome;
using UnityEngine;

public class UI_ScenarioController : MonoBehaviour
{
    #region strings
    /// <summary>
    /// Captions for the switch button: the first is shown while barrage is off, the second while it
    /// is on.
    /// </summary>
    private const string OPEN_BUTTON_NAME = "开启弹幕";
    private const string CLOSE_BUTTON_NAME = "关闭弹幕"; 
    #endregion
    //面板
    public UI_DialogShow dialogPanel;
    public Typewriter typeEffect;
    public BoxCollider nextCollider;
    public UILabel ScenarioDesLabel;
    public RoleImageController RoleImageCtrl;
    //选择处理
    public BoxCollider choiceCollider;
    public UI_BranchDialog BranchDialog;

    [SerializeField]
    private TweenScale m_BranchTweenScale;

    public Vector2 AnchorLenth;
    public UIButton skipbtn;
    private GameObject m_Tips;
    private string m_ChoiceContent;
    private ScenarioController m_LogicCtrl;
    public UI_BarrageShow BarrageShow = null;

    private BarrageController mBarrageControl;
    [SerializeField]
    private GameObject m_Buttons;
    [SerializeField]
    private UIButton mSendBarrageBtn;
    [SerializeField]
    private UILabel mSwitchBarrageLable;
    /// <summary>
    /// Set through ShowAuto. In auto mode, OnTalkFinish neither shows the click prompt nor enables
    /// the next collider.
    /// </summary>
    private bool m_isAuto;
    /// <summary>
    /// Prefab name used both to load the barrage controller in Start and to unload it in OnDestroy.
    /// </summary>
    private string mbarragePrefabname = "BarrageUI";
    /// <summary>
    /// 隐藏所有面板（表演结束后统一调用）
    /// </summary>
    public void HideAllPanel()
    {
        if (dialogPanel)
        {
            dialogPanel.gameObject.SetActive(false);
        }
        if (choiceCollider)
        {
            choiceCollider.enabled = false;
        }
        if (nextCollider)
        {
            nextCollider.enabled = false;
        }
        if (BranchDialog)
        {
            BranchDialog.gameObject.SetActive(false);
        }

        if (RoleImageCtrl)
        {
            RoleImageCtrl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置立绘图片
    /// </summary>
    /// <param name="info">立绘信息</param>
    public void ShowRoleImage(ScenarioCharacter info,string face,ScenarioCharac2DPos position)
    {
        if (RoleImageCtrl != null)
        {
            RoleImageCtrl.ShowImage(info,face,position);
            RoleImageCtrl.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 隐藏立绘图片
    /// </summary>
    public void HideRoleImage(ScenarioCharac2DPos position)
    {
        if (RoleImageCtrl != null)
        {
            RoleImageCtrl.HideImage(position);
        }
    }
    /// <summary>
    /// 更新对话内容(包括对话的显示更新包括隐藏面板)
    /// </summary>
    public void UpeateDialog(DialogPassage data, bool isShow, Color wordsColor, bool isDouble, float showTextDelay)
    {
        if (dialogPanel != null)
        {
            // Hiding the panel counts as the talk being finished for the logic controller.
            dialogPanel.gameObject.SetActive(isShow);
            if (isShow)
            {
                dialogPanel.UpdateDialog(data, wordsColor, isDouble);
                if (dialogPanel.gameObject.activeSelf)
                {
                    // Started by name so OnNextClick can stop it with the same string. The
                    // typewriter is reset and the logic's pending WaitForHideDialog is stopped, so
                    // the new line is not hidden.
                    StartCoroutine("showDialogText", showTextDelay);
                    typeEffect.Reset();
                    m_LogicCtrl.StopCoroutine("WaitForHideDialog");
                }
            }
            else
            {
                m_LogicCtrl.IsTalkFinish = true;
            }
        }
    }
    /// <summary>
    /// 判断是否是auto模式（由CutSceneCtrl赋值）
    /// </summary>
    /// <param name="isAuto"></param>
    public void ShowAuto(bool isAuto)
    {
        m_isAuto = isAuto;
    }
    /// <summary>
    /// 鼠标点击事件
    /// </summary>
    public void OnNextClick()
    {
        // The collider stays off until OnTalkFinish or EnableClick turns it on again. When the
        // talk is already finished, the click stops the voice and breaks the running commands to
        // move on. In every case a pending delayed start is stopped and the typewriter jumps to
        // its end.
        nextCollider.enabled = false;
        if (m_LogicCtrl.IsTalkFinish)
        {
            AudioController.Instance.StopVoice();
            m_LogicCtrl.BreakCommands(false);
        }

        StopCoroutine("showDialogText");
        typeEffect.Finish();
    }

    public void OnChioceClick()
    {
        ShowChoicesDialog(m_ChoiceContent);
        choiceCollider.enabled = false;
    }
    /// <summary>
    /// 设置点击权限
    /// </summary>
    public void EnableClick(bool isCanClick)
    {
        nextCollider.enabled = isCanClick;
    }
    /// <summary>
    /// 当表演结束后的操作
    /// </summary>
    public void OnTalkFinish()
    {
        // Marks the talk finished and hides the cut-scene dialog before raising the finish event.
        m_LogicCtrl.IsTalkFinish = true;
        m_LogicCtrl.HideDialogInCutScene();
        if (!m_isAuto)
        {
            m_LogicCtrl.ClickNotify.SetActive(true);
            nextCollider.enabled = true;
        }

        m_LogicCtrl.CallFinishEvent();

    }
    /// <summary>
    /// 当表演结束后的操作
    /// </summary>
    public void ShowPlayAgain()
    {
        if (dialogPanel.gameObject.activeSelf)
        {
            dialogPanel.gameObject.SetActive(false);
        }

        nextCollider.enabled = false;
    }

    //选择项处理及弹出框
    public void ShowChoicesDialog(string content)
    {
        // Yes runs OnSureClick and No runs OnCancelClick; both first skip the scenario level.
        m_LogicCtrl.SendPlayEndMsg();
        m_ChoiceContent = content;
        m_Tips = TipsManager.Instance.ShowTips(TipsType.YesNo, m_ChoiceContent, OnSureClick, OnCancelClick);
    }
	/// <summary>
    /// 点击出现分支
    /// </summary>
    public void ShowBranchDialog(CommandInsertBrance data)
    {
        if (BranchDialog)
        {
            BranchDialog.UpdateInfo(data);
            BranchDialog.gameObject.SetActive(true);

            m_BranchTweenScale.PlayForward();
        }
    }

    public void OnSureClick()
    {
        ScenarioController.Instance.SkipScenarioLevel();

        if (m_Tips)
        {
            m_Tips.gameObject.SetActive(false);
        }
        HideAllPanel();
        // Every panel is hidden before the logic switches to the dress step.
        m_LogicCtrl.SwitchToDress();
    }

    void OnCancelClick()
    {
        ScenarioController.Instance.SkipScenarioLevel();

        // Re-enables the choice collider, then leaves the scenario through OnExitSureClick.
        choiceCollider.enabled = true;
        OnExitSureClick();
    }

    public void OnExitClick()
    {
        AudioController.Instance.StopVoice();
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // Pauses first; OnExitSureClick then unpauses before calling ExitScenario, so the exit
        // runs on an unpaused scenario.
        m_LogicCtrl.ScenarioPause(true);
        OnExitSureClick();
    }

    void OnExitSureClick()
    {
        m_LogicCtrl.ScenarioPause(false);
        m_LogicCtrl.ExitScenario();
    }

    public void OnSkipClick()
    {
        AudioController.Instance.StopVoice();
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

        m_LogicCtrl.ScenarioPause(true);
        m_LogicCtrl.Skip();
    }

    public void InitScenarioBtnPart(bool skipBtnEnable)
    {
        if (skipBtnEnable)
        {
            skipbtn.gameObject.SetActive(true);
        }
        else
        {
            skipbtn.gameObject.SetActive(false);
        }
    }

    public void HideCtrlBtns()
    {
        m_Buttons.SetActive(false);
        ScenarioDesLabel.gameObject.SetActive(false);
    }

    public void ResetBarrageBtnCool()
    {
        mSendBarrageBtn.collider.enabled = true;
        mSendBarrageBtn.SetState(UIButtonColor.State.Normal, true);
    }

    public void SendBarrageitemFunc()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (mBarrageControl != null)
        {
            mBarrageControl.ShowSendView();
            // Marks the barrage display as having its send view open.
            BarrageShow.IsOpenSendBarrage = true;
        }
        else
        {
            Logger.LogError("can't find barrageControl ,you should instantiate frist");
        }
    }

    public void SwitchbarrageFunc()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // Flips the logic controller's barrage flag, applies it to the display and caption, then
        // reports OpenSubtitle or CloseSubtitle to the server.
        m_LogicCtrl.IfInBarrageStatus = !m_LogicCtrl.IfInBarrageStatus;
        BarrageShow.SwitchBarrage(m_LogicCtrl.IfInBarrageStatus);

        mSwitchBarrageLable.text = m_LogicCtrl.IfInBarrageStatus==false ? OPEN_BUTTON_NAME : CLOSE_BUTTON_NAME;

        Protocols.AllStatisticsReq req = new Protocols.AllStatisticsReq();

        if (m_LogicCtrl.IfInBarrageStatus)
        {
            req.request = Protocols.AllStatistics.OpenSubtitle;
        }
        else
        {
            req.request = Protocols.AllStatistics.CloseSubtitle;
        }

        NetworkLogic.SendProto(req);        
    }

    void Start()
    {
        m_LogicCtrl = GetComponent<ScenarioController>();
        HideAllPanel();
        // The loaded controller is parented under this object with a reset transform, and its
        // first child is hidden until ShowSendView.
        if (mBarrageControl == null)
        {
            mBarrageControl = ResourceMgr.LoadAsset<BarrageController>(AssetManage.AssetType.Prefab,mbarragePrefabname);
            mBarrageControl.transform.parent = transform;
            GlobalFunc.ResetTransform(mBarrageControl.transform);
            mBarrageControl.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab,mbarragePrefabname);
    }
    System.Collections.IEnumerator showDialogText(float time)
    {
        // Waits the given delay before starting the typewriter; OnNextClick can stop this
        // coroutine by name during the wait.
        yield return new WaitForSeconds(time);
        typeEffect.Start();
    }
}
