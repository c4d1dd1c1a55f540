/*
 * Shows a short message bubble and hides it again after delayTime seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 屏幕中心小气泡提示
/// </summary>
public class SmallTipsController : MonoBehaviour
{
    public UISprite Background;
    public UILabel Info;
    public int BorderWidth = 30;
    public float delayTime = 1.5f;

    public void Show(string info)
    {
        // If either widget is missing, the text is not set, but the bubble is still shown and
        // timed.
        if (Background && Info)
        {
            Info.text = info;
            Background.MakePixelPerfect();
        }
        
        gameObject.SetActive(true);
        StartCoroutine(DelayToHide());
    }

    IEnumerator DelayToHide()
    {
        yield return new WaitForSeconds(delayTime);
        gameObject.SetActive(false);
    }
}
