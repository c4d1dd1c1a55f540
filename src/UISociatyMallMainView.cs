/*
 * The guild mall hall, built on the shared building view. It switches the main page on and off and
 * forwards each button to a handler the controller assigns. Stone donation goes through the
 * inherited StoneDonate panel, whose confirm calls the action given to RegDonateAction with the
 * stone count.
 */
using System;
using UnityEngine;

/// <summary>
/// The guild mall's hall: its level and stones, the ways to its two shops, and the stone
/// donation.
/// </summary>
public class UISociatyMallMainView : UISociatyBuildingView
{
    public GameObject MainPage;
    public Action OnToRecordHandler;
    public Action ShowDonateHandler;
    public Action ToJumboCourtHandler;
    public Action ToTaoleleHandler;

    public void DisplayMainPage()
    {
        gameObject.SetActive(true);
        MainPage.SetActive(true);
    }

    public void HideMainPage()
    {
        // Only the page is hidden; the view's own object stays active.
        MainPage.SetActive(false);
    }

    public void RegDonateAction(Action<int> donateAction)
    {
        StoneDonate.ConfirmAction = donateAction;
    }

    public void ShowDonateView()
    {
        StoneDonate.ShowDonate();
    }

    public void OnClickRecord() { GlobalFunc.InvokeDelegate(OnToRecordHandler); }
    public void OnClickDonate() { GlobalFunc.InvokeDelegate(ShowDonateHandler); }
    public void OnClickJumboCourt() { GlobalFunc.InvokeDelegate(ToJumboCourtHandler); }
    public void OnClickTaolele() { GlobalFunc.InvokeDelegate(ToTaoleleHandler); }
}
