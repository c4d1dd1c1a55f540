using System.Collections;
using UnityEngine;

/// <summary>
/// One running guide step. StartGuide runs the step's wait and then reports the step done to
/// NoviceMgr; ClearState undoes what the step hooked, also when NoviceMgr breaks it.
/// </summary>
public abstract class AbsGuideState
{
    protected NoviceStep m_Step;
    protected NoviceGuideController m_Ctrl;
    private bool m_IsDone;
    private GameObject m_Target;

    protected AbsGuideState(NoviceStep step, NoviceGuideController ctrl)
    {
        m_Step = step;
        m_Ctrl = ctrl;
    }

    public bool IsRuning { get; private set; }

    public NoviceStep GuideInfo
    {
        get { return m_Step; }
    }

    protected NoviceOperation Operation
    {
        get { return m_Step.Operation; }
    }

    /// <summary>
    /// The click target, or the guide target when the step names no separate click target.
    /// </summary>
    protected string EventPath
    {
        get { return string.IsNullOrEmpty(Operation.EventTargetPath) ? Operation.GuideTargetPath : Operation.EventTargetPath; }
    }

    public IEnumerator StartGuide()
    {
        IsRuning = true;
        m_IsDone = false;
        IEnumerator itor = Run();
        while (itor.MoveNext())
        {
            yield return itor.Current;
        }
        ClearState();
        NoviceMgr.Instance.GuideStepDone(this);
    }

    /// <summary>
    /// Ends when the step's event has happened.
    /// </summary>
    protected abstract IEnumerator Run();

    public virtual void ClearState()
    {
        IsRuning = false;
        Unhook();
        m_Ctrl.MaskClicked = null;
        m_Ctrl.ClearPrevGuide();
    }

    protected void Finish()
    {
        m_IsDone = true;
    }

    protected IEnumerator WaitFinish()
    {
        while (!m_IsDone)
        {
            yield return null;
        }
        m_IsDone = false;
    }

    /// <summary>
    /// The object at path once it is active in the scene, else null.
    /// </summary>
    protected static GameObject FindTarget(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        GameObject go = GameObject.Find(path);
        return go != null && go.activeInHierarchy ? go : null;
    }

    protected IEnumerator WaitTarget(string path)
    {
        while (FindTarget(path) == null)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits for the object at path to show, then for a click on it.
    /// </summary>
    protected IEnumerator WaitClick(string path)
    {
        IEnumerator itor = WaitTarget(path);
        while (itor.MoveNext())
        {
            yield return null;
        }
        Hook(FindTarget(path));
        itor = WaitFinish();
        while (itor.MoveNext())
        {
            yield return null;
        }
        Unhook();
    }

    protected void Hook(GameObject target)
    {
        Unhook();
        m_Target = target;
        UIEventListener.Get(target).onClick += OnTargetClick;
        UIEventListener.Get(target).onPress += OnTargetPress;
    }

    private void Unhook()
    {
        if (m_Target == null)
        {
            return;
        }
        UIEventListener listener = UIEventListener.Get(m_Target);
        listener.onClick -= OnTargetClick;
        listener.onPress -= OnTargetPress;
        m_Target = null;
    }

    protected virtual void OnTargetClick(GameObject go)
    {
        Finish();
    }

    protected virtual void OnTargetPress(GameObject go, bool isPressed)
    {
    }

    /// <summary>
    /// Blocks the screen and waits for a click on the guide's mask.
    /// </summary>
    protected IEnumerator WaitMaskClick()
    {
        m_Ctrl.BlockEvents = true;
        m_Ctrl.MaskClicked = Finish;
        IEnumerator itor = WaitFinish();
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_Ctrl.MaskClicked = null;
    }
}
