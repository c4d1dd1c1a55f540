/*
 * Popup contract: set up, show, hide, react to block clicks, and keep hide listeners that receive
 * a string.
 */
using System;
using UnityEngine;

public interface IPopup
{
    BetterList<Action<string>> OnHide { get; }
    string PopupName { get; }
    Transform Trans { get; }
    void Init();
    void Show();
    void Hide();
    void ClickBlock();
}
