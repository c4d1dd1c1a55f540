/*
 * Drives a two-sprite difficulty toggle. When collapsed, only the current difficulty's sprite is
 * visible at originPosition. The first click pops the other sprite, which slides margging units to
 * the right, and a second click slides it back and leaves one sprite shown. Picking the other
 * difficulty first asks OnSwitchDifficulty and goes ahead only if it returns true. isOtome holds
 * the applied choice, toOtome the target of the closing slide, and isPopUp whether the menu is
 * open; colliders stay off while a slide runs.
 */
using UnityEngine;
using System.Collections;
using System;


public class ToggleDifficultyControl : MonoBehaviour
{
    public UISprite Otome;
    public UISprite Princess;
    public UILabel SwitchDifficulty;
    /// <summary>
    /// Local position of the visible sprite; the other sprite rests margging units to its right.
    /// </summary>
    public Vector3 originPosition;
    /// <summary>
    /// Depths set by AdaptateSpriteDeepth: the sprite given showDepth (1) draws above the one given
    /// hideDepth (0).
    /// </summary>
    private int showDepth = 1;
    private int hideDepth = 0;
    public float margging = 80;
    private bool isPopUp = false;
    private bool isOtome = true;

    /// <summary>
    /// Target of the closing slide; HideBackCallBack reads it after the tween ends to decide which
    /// sprite stays enabled.
    /// </summary>
    private bool toOtome = false;

    /// <summary>
    /// Asked before the difficulty changes; returning false leaves the menu open and the state
    /// unchanged.
    /// </summary>
    public Func<EDifficulty, bool> OnSwitchDifficulty;

    public void ShowOtome()
    {
        Otome.enabled = true;
        Princess.enabled = false;
        Otome.transform.localPosition = originPosition;
        Princess.transform.localPosition = originPosition + new Vector3(margging, 0f, 0f);
        isOtome = true;
        isPopUp = false;
    }

    public void ShowPrincess()
    {
        Otome.enabled = false;
        Princess.enabled = true;
        Princess.transform.localPosition = originPosition;
        Otome.transform.localPosition = originPosition + new Vector3(margging, 0f, 0f);
        isOtome = false;
        isPopUp = false;
    }

    public void Show(EDifficulty difficulty)
    {
        // Normal maps to Otome and High to Princess; any other value falls back to Otome.
        switch (difficulty)
        {
            case EDifficulty.Normal:
                ShowOtome();
                break;
            case EDifficulty.High:
                ShowPrincess();
                break;
            default:
                ShowOtome();
                break;
        }
    }

    void PutOn(UISprite sprite)
    {
        sprite.enabled = true;
    }

    void PutDown(UISprite sprite)
    {
        sprite.enabled = false;
    }

    public void Pop()
    {
        Otome.enabled = true;
        Princess.enabled = true;
        // The sprite already shown goes on top, so the other one appears to slide out from under
        // it.
        AdaptateSpriteDeepth(!isOtome);
        if (isOtome)
        {
            Princess.transform.localPosition = originPosition;
            // Starts the other sprite at the origin beneath the current one and moves it margging
            // units right; EnableClick turns colliders back on when it arrives.
            TweenPosition(Princess.gameObject, originPosition + new Vector3(margging, 0f, 0f), "EnableClick");
        }
        else
        {
            Otome.transform.localPosition = originPosition;
            TweenPosition(Otome.gameObject, originPosition + new Vector3(margging, 0f, 0f), "EnableClick");
        }


        isPopUp = true;
    }

    private void AdaptateSpriteDeepth(bool isShowPrincess)
    {
        Princess.depth = isShowPrincess ? showDepth : hideDepth;
        Otome.depth = isShowPrincess ? hideDepth : showDepth;
    }

    public void Push()
    {
        // Depth follows the target: when returning to Otome, Otome is raised so the sliding
        // Princess passes beneath it.
        AdaptateSpriteDeepth(!toOtome);
        // Reads isOtome before the callers update it, so the sprite moved back is the one Pop slid
        // out, not the current one.
        if (isOtome)
        {
            TweenPosition(Princess.gameObject, originPosition, "HideBackCallBack");
        }
        else
        {
            TweenPosition(Otome.gameObject, originPosition, "HideBackCallBack");
        }

        isPopUp = false;
    }

    /// <summary>
    /// Half-second local move; iTween calls DisableClick at the start and endMethod on completion,
    /// both looked up by name on this component.
    /// </summary>
    void TweenPosition(GameObject go, Vector3 position, string endMethod)
    {
        Hashtable hash = iTween.Hash(
            "position", position,
            "time", 0.5f,
            "islocal", true,
            "onstart", "DisableClick",
            "onstarttarget", gameObject,
            "oncomplete", endMethod,
            "oncompletetarget", gameObject);
        iTween.MoveTo(go, hash);
    }




    //For UI Events
    public void OnClickOtome()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (isPopUp)
        {
            // A real switch asks the callback, and if it refuses the menu stays open. Clicking the
            // already-current option, or having no callback, just closes the menu.
            if (!isOtome && OnSwitchDifficulty != null)
            {
                bool result = OnSwitchDifficulty(EDifficulty.Normal);

                if (result)
                {
                    toOtome = true;
                    Push();
                    // Set after Push because Push uses the old value to choose which sprite to
                    // slide.
                    isOtome = true;
                }
            }
            else
            {
                toOtome = true;
                Push();
                isOtome = true;
            }
        }
        else
        {
            Pop();
        }

    }

    public void OnClickPrincess()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (isPopUp)
        {
            // Mirrors OnClickOtome, with High as the requested difficulty.
            if (isOtome && OnSwitchDifficulty != null)
            {
                bool result = OnSwitchDifficulty(EDifficulty.High);
                if (result)
                {
                    toOtome = false;
                    Push();
                    isOtome = false;
                }
            }
            else
            {
                toOtome = false;
                Push();
                isOtome = false;
            }
        }
        else
        {
            Pop();
        }
    }


    //Collider

    private void DisableClick()
    {
        Princess.collider.enabled = false;
        Otome.collider.enabled = false;
    }

    private void HideBackCallBack()
    {
        // Both sprites have been enabled since Pop; once the slide ends, only the chosen one stays
        // enabled.
        if (toOtome)
        {
            Otome.enabled = true;
            Princess.enabled = false;
        }
        else
        {
            Otome.enabled = false;
            Princess.enabled = true;
        }

        EnableClick();
    }

    private void EnableClick()
    {
        Princess.collider.enabled = true;
        Otome.collider.enabled = true;
    }
}
