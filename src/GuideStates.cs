using System.Collections;
using Protocols;
using UnityEngine;

/// <summary>
/// The player names the heroine in the guide's naming view; the step ends when the server takes
/// the name.
/// </summary>
public class FirstNamedGuideState : AbsGuideState
{
    private bool m_Named;

    public FirstNamedGuideState(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        m_Named = false;
        NetworkChangeManager.Register(ProtoID.CMD_CHANGE_NAME_RSP, OnChangeNameRsp);
        m_Ctrl.NamedView.ShowNamedView();
        while (!m_Named)
        {
            yield return null;
        }
        m_Ctrl.NamedView.HideView();
    }

    private void OnChangeNameRsp(Protocol proto)
    {
        ChangeNameRsp rsp = proto.GetBody() as ChangeNameRsp;
        if (rsp == null)
        {
            return;
        }
        if (rsp.errorCode != 0)
        {
            GlobalFunc.ShowNetworkError(rsp.errorCode);
            return;
        }
        m_Named = true;
    }

    public override void ClearState()
    {
        NetworkChangeManager.Unregister(ProtoID.CMD_CHANGE_NAME_RSP, OnChangeNameRsp);
        base.ClearState();
    }
}

/// <summary>
/// Holds the grade screen once the style scores are shown, explains them, and lets the screen go
/// on after a click.
/// </summary>
public class GradeGuideState : AbsGuideState
{
    private UI_Grade m_Grade;

    public GradeGuideState(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        m_Grade = null;
        m_Ctrl.ClearPrevGuide();
        Messenger<MsgNovice>.Listen<UI_Grade>(MsgNovice.GradeStyleScoreShowed, OnScoreShowed);
        while (m_Grade == null)
        {
            yield return null;
        }
        Messenger<MsgNovice>.RemoveListener<UI_Grade>(MsgNovice.GradeStyleScoreShowed, OnScoreShowed);
        m_Ctrl.StartGuide(this);
        IEnumerator itor = WaitMaskClick();
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_Grade.IsContinueStyleDisappear = true;
        m_Grade.ContinueStyleDisappear();
    }

    private void OnScoreShowed(UI_Grade grade)
    {
        grade.IsContinueStyleDisappear = false;
        m_Grade = grade;
    }

    public override void ClearState()
    {
        Messenger<MsgNovice>.RemoveListener<UI_Grade>(MsgNovice.GradeStyleScoreShowed, OnScoreShowed);
        base.ClearState();
    }
}

/// <summary>
/// Waits until the grade screen has shown everything, then for a click on its quit button.
/// </summary>
public class QuitGradeGuideState : AbsGuideState
{
    private bool m_ShowEnd;

    public QuitGradeGuideState(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        m_ShowEnd = false;
        m_Ctrl.ClearPrevGuide();
        Messenger<MsgNovice>.Listen(MsgNovice.GradeShowEnd, OnShowEnd);
        while (!m_ShowEnd)
        {
            yield return null;
        }
        Messenger<MsgNovice>.RemoveListener(MsgNovice.GradeShowEnd, OnShowEnd);
        m_Ctrl.StartGuide(this);
        IEnumerator itor = WaitClick(EventPath);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    private void OnShowEnd()
    {
        m_ShowEnd = true;
    }

    public override void ClearState()
    {
        Messenger<MsgNovice>.RemoveListener(MsgNovice.GradeShowEnd, OnShowEnd);
        base.ClearState();
    }
}

/// <summary>
/// A click on the map's level item that the step names.
/// </summary>
public class LevelClickState : AbsGuideState
{
    public LevelClickState(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitClick(EventPath);
    }
}

/// <summary>
/// A click on the map's back button.
/// </summary>
public class MapQuitState : AbsGuideState
{
    public MapQuitState(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitClick(EventPath);
    }
}
