using System.Collections;
using Protocols;
using UnityEngine;

/// <summary>
/// Clicking the step's target ends the step.
/// </summary>
public class ClickGuideEvent : AbsGuideState
{
    public ClickGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitClick(EventPath);
    }
}

/// <summary>
/// Pressing the target and letting it go ends the step.
/// </summary>
public class PressGuideEvent : AbsGuideState
{
    private bool m_Pressed;

    public PressGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitClick(EventPath);
    }

    protected override void OnTargetClick(GameObject go)
    {
    }

    protected override void OnTargetPress(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            m_Pressed = true;
        }
        else if (m_Pressed)
        {
            Finish();
        }
    }
}

/// <summary>
/// Shows the step's tips as a dialog; a click anywhere goes on.
/// </summary>
public class DialogGuideEvent : AbsGuideState
{
    public DialogGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitMaskClick();
    }
}

/// <summary>
/// A click on the blank screen goes on.
/// </summary>
public class ClickBlankGuideEvent : AbsGuideState
{
    public ClickBlankGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitMaskClick();
    }
}

/// <summary>
/// Waits, with the guide shown, until the step's object has come up in the scene.
/// </summary>
public class FilterObjectGuideEvent : AbsGuideState
{
    public FilterObjectGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        return WaitTarget(EventPath);
    }
}

/// <summary>
/// The target is a list; the step's ElementIndex condition names the item to click.
/// </summary>
public class ClickItemGuideEvent : AbsGuideState
{
    public ClickItemGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        int index = m_Step.GuideCondInfo.CondType == EGuideCondType.ElementIndex ? m_Step.GuideCondInfo.GetCondContent() : 0;
        GameObject item = null;
        while (item == null)
        {
            GameObject list = FindTarget(EventPath);
            if (list != null && index < list.transform.childCount)
            {
                item = list.transform.GetChild(index).gameObject;
            }
            if (item == null)
            {
                yield return null;
            }
        }
        Hook(item);
        IEnumerator itor = WaitFinish();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }
}

/// <summary>
/// Sends its request on the target's click and ends on the server's answer.
/// </summary>
public abstract class ResponseGuideEvent : AbsGuideState
{
    private bool m_Answered;

    protected ResponseGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected abstract ProtoID ResponseId { get; }

    protected virtual void SendRequest()
    {
    }

    protected override IEnumerator Run()
    {
        m_Answered = false;
        NetworkChangeManager.Register(ResponseId, OnResponse);
        IEnumerator itor = WaitClick(EventPath);
        while (itor.MoveNext())
        {
            yield return null;
        }
        SendRequest();
        while (!m_Answered)
        {
            yield return null;
        }
    }

    private void OnResponse(Protocol proto)
    {
        m_Answered = true;
    }

    public override void ClearState()
    {
        NetworkChangeManager.Unregister(ResponseId, OnResponse);
        base.ClearState();
    }
}

/// <summary>
/// Clicking save in the wardrobe; the step ends when the server has stored the outfit.
/// </summary>
public class SaveEquitEvent : ResponseGuideEvent
{
    public SaveEquitEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override ProtoID ResponseId
    {
        get { return ProtoID.CMD_ITEM_BATCHEQUIP_RSP; }
    }
}

/// <summary>
/// Clicking the target asks the server for the guide's award.
/// </summary>
public class AcceptAwardGuideEvent : ResponseGuideEvent
{
    public AcceptAwardGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override ProtoID ResponseId
    {
        get { return ProtoID.CMD_GUIDE_GETREWARD_RSP; }
    }

    protected override void SendRequest()
    {
        NetworkLogic.SendProto(new GetGuideRewardReq(), true);
    }
}

/// <summary>
/// Shows the current group's award from NoviceAwardDB; closing it goes on.
/// </summary>
public class IssueRewardGuideEvent : AbsGuideState
{
    public IssueRewardGuideEvent(NoviceStep step, NoviceGuideController ctrl) : base(step, ctrl) { }

    protected override IEnumerator Run()
    {
        NoviceAwardDB db = DatabaseMgr.GetGameDB<NoviceAwardDB>(true);
        System.Collections.Generic.List<RewardItem> awards = db != null ? db.GetAwards(NoviceMgr.Instance.CurGroupId) : null;
        if (awards == null || awards.Count == 0)
        {
            yield break;
        }
        AwardItemController.Show(awards, Finish);
        IEnumerator itor = WaitFinish();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }
}
