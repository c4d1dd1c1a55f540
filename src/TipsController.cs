/*
 * Runs a modal tip dialog with either one OK button or a Yes/No pair, an optional scale tween on
 * open and close, and deferred callbacks. SetTipsInfo fills the text, stores the handlers and
 * shows the buttons for the type, then ReshowTips opens the dialog and disables RaycastInput. A
 * button click stores its handler in CloseAction and calls CloseTips. CloseTips either plays the
 * tween backwards and lets its finish event call OnCancelClick, or calls OnCancelClick at once.
 * OnCancelClick runs the handler, deactivates the dialog and tells TipsManager.
 */
using System;
using UnityEngine;

public class TipsController : MonoBehaviour
{
    // tips controller

    public UILabel content;     //info

    public UILabel LabOK;

    public UILabel LabCancel;

    public GameObject buttonYes;     //yes button

    public GameObject buttonNo;     //NO button

    public GameObject buttonOK;     //OK button

    [SerializeField]
    private TweenScale m_TweenScale;

    public UIPlayTween TweenPlay;

    private Action m_YesClick;        //yes delegate

    private Action m_CancelClick;     //NO delegate

    private bool m_UseScale;

    private EventDelegate m_CloseCallBack;

    private Action CloseAction;

    public void SetTipsInfo(TipsType type, string info, Action yesHandler, Action cancelHandler, bool useScale, string strOK, string strCancel)
    {//set tips

        if (content)
        {
            content.supportEncoding = true;
            content.text = info;
        }
        // A null or empty button text keeps the label's current text.
        if (LabOK && !string.IsNullOrEmpty(strOK))
        {
            LabOK.text = strOK;
        }
        if (LabCancel && !string.IsNullOrEmpty(strCancel))
        {
            LabCancel.text = strCancel;
        }

        m_YesClick = yesHandler;
        m_CancelClick = cancelHandler;
        m_UseScale = useScale;

        // All three buttons are hidden first, so a type other than Sure or YesNo shows no button.
        buttonYes.SetActive(false);
        buttonNo.SetActive(false);
        buttonOK.SetActive(false);

        switch (type)
        { //different tips style

            case TipsType.Sure:

                buttonOK.SetActive(true);

                break;

            case TipsType.YesNo:

                buttonYes.SetActive(true);

                buttonNo.SetActive(true);

                break;

        }

        ReshowTips();
    }

    public void ReshowTips()
    {
        gameObject.SetActive(true);

        // Without scaling, the target is snapped to scale 1, so a dialog left shrunk by an earlier
        // close still appears full size.
        if (m_UseScale)
            TweenPlay.Play(true);        //play tween

        else
            m_TweenScale.transform.localScale = Vector3.one;

        // disable raycast if have one
        var raycast = RaycastInput.GetInstance();
        if (raycast != null)
        {
            raycast.enabled = false;
        }
    }

    public void OnYesClick()
    {//yes callback


        // The handler is stored, not called, so it runs after the close tween. A null handler
        // leaves CloseAction unchanged, and CloseAction is null after each close.
        if (m_YesClick != null)
            CloseAction = m_YesClick;               //invoke when tween play finish

        CloseTips();
    }

    public void OnNoClick()
    {//no callback

        if (m_CancelClick != null)
            CloseAction = m_CancelClick;           //invoke when tween play finish

        CloseTips();
    }

    public void OnSureClick()
    {
        if (m_YesClick != null)
            CloseAction = m_YesClick;           //invoke when tween play finish

        CloseTips();
    }

    public void OnCancelClick()
    {
        if (CloseAction != null)
        {
            // CloseAction is cleared after one call, so a later close without a handler does not
            // run it again.
            GlobalFunc.InvokeCallback(CloseAction);

            CloseAction = null;
        }

        // Removing the finish callback stops a later open tween from closing the dialog when it
        // finishes.
        m_TweenScale.RemoveOnFinished(m_CloseCallBack);
        gameObject.SetActive(false);
        TipsManager.Instance.HideOneTips();
    }

    private void CloseTips()
    {
        if (m_UseScale)
        {
            // The dialog is deactivated only when the backward tween ends, through
            // m_CloseCallBack.
            m_TweenScale.SetOnFinished(m_CloseCallBack);
            TweenPlay.Play(false);
        }

        else
            OnCancelClick();

        // enable raycast
        var raycast = RaycastInput.GetInstance();
        if (raycast != null)
        {
            raycast.enabled = true;
        }
    }

    void Awake()
    {
        // Created once so that SetOnFinished and RemoveOnFinished act on the same delegate.
        m_CloseCallBack = new EventDelegate(OnCancelClick);
    }
}
