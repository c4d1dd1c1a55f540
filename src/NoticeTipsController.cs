using System;
using UnityEngine;

/// <summary>
/// The notice shown before login ("Template_NoticeTips"); closing it goes on with onHide.
/// </summary>
public class NoticeTipsController : MonoBehaviour
{
    public GameObject CloseBtn;

    Action onHide;

    public void ShowNotice(Action onHide)
    {
        this.onHide = onHide;
        gameObject.SetActive(true);
        UIEventListener.Get(CloseBtn).onClick = go => OnCloseClick();
    }

    public void OnCloseClick()
    {
        Destroy(gameObject);
        GlobalFunc.InvokeCallback(onHide);
    }
}
