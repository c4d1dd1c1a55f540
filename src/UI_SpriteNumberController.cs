/*
 * Renders a number as a row of digit sprites in an NGUI grid, with an optional title label before
 * it. Every ShowNumber overload ends in the string version. That version destroys the grid's
 * previous children and makes one copy of the digit prefab per character, naming its sprite as the
 * prefix plus that character. Overloads without grid or prefab arguments use the serialized
 * fields.
 */
using UnityEngine;

/// <summary>
/// ui数字图片控制类
/// </summary>
public class UI_SpriteNumberController : MonoBehaviour
{
    #region variable
    [SerializeField]
    private UISprite m_DigitPrefab;
    [SerializeField]
    private UILabel m_TitleLabelPrefab;
    [SerializeField]
    private UIGrid m_LayoutGrid;
    /// <summary>
    /// This prefix goes before each character to form a sprite name: for "42" the sprites are
    /// prefix + "4" and prefix + "2".
    /// </summary>
    [SerializeField]
    private string m_SpriteNamePrefix;
    [SerializeField]
    private bool m_PixelPerfect;

    private string Inputstring;
    private bool m_TitleOriginSaved;
    private Vector3 m_TitleOrigin;
    #endregion

    #region function
    public void ShowNumber(string num, bool pixelPrefect, UIGrid layoutGrid, UISprite digitPrefab, string spriteNamePrefix, bool isShowProcess = false)
    {
        if (layoutGrid != null && digitPrefab != null)
        {
            //移除并销毁layoutGrid的孩子
            Transform tran = null;

            // Children are walked from the end and detached before Destroy, because Unity destroys
            // objects only at the end of the frame. Once detached, they no longer count as grid
            // children when the new digits are laid out.
            for (int i = layoutGrid.transform.childCount - 1; i >= 0; --i)
            {
                tran = layoutGrid.transform.GetChild(i);

                if (tran != null)
                {
                    tran.parent = null;
                    Destroy(tran.gameObject);
                }
            }

            // Also empties the grid's own child list, so it holds only the new digits.
            layoutGrid.GetChildList().Clear();

            UISprite digit = null;

            foreach (var c in num)
            {
                digit = Instantiate(digitPrefab) as UISprite;

                if (digit != null)
                {
                    digit.spriteName = spriteNamePrefix + c.ToString();

                    if (pixelPrefect)
                    {
                        // When requested, MakePixelPerfect sizes each digit to its sprite's native
                        // size.
                        digit.MakePixelPerfect();
                    }

                    layoutGrid.AddChild(digit.transform);
                    GlobalFunc.ResetTransform(digit.transform);
                    digit.gameObject.SetActive(true);

                    // With isShowProcess set, a TweenScale on the digit, if there is one, restarts
                    // from its beginning so each digit plays its scale animation.
                    if (isShowProcess)
                    {
                        var tween = digit.GetComponent<TweenScale>();
                        if (tween != null)
                        {
                            tween.ResetToBeginning();
                            tween.PlayForward();
                        }
                    }
                }
                else
                {
                    Logger.LogError("digitPrefab can't instantiate as UISprite");
                }
            }

            // The prefab itself is hidden so it never appears as an extra digit.
            digitPrefab.gameObject.SetActive(false);
            m_LayoutGrid.Reposition();

            // The title part runs only after ShowNumberWithTitle has stored a title; the label
            // shows that title followed by a plus sign.
            if (Inputstring != null&&m_TitleLabelPrefab!=null)
            {
                m_TitleLabelPrefab.text = Inputstring + "+";
                m_TitleLabelPrefab.gameObject.SetActive(true);
                m_TitleLabelPrefab.MakePixelPerfect();
                // The row width is the child count times the width of the last digit created.
                var framelength = this.m_LayoutGrid.transform.childCount * digit.width;
                var titlelength = m_TitleLabelPrefab.width;
                // Shifts the title left by half of digits width plus title width minus 80.
                // Example: 3 digits of width 20 and a title of width 60 give (60 + 60 - 80) / 2 =
                // 20. The shift is taken from the title's first position on each call.
                if (!m_TitleOriginSaved)
                {
                    m_TitleOrigin = m_TitleLabelPrefab.transform.localPosition;
                    m_TitleOriginSaved = true;
                }
                m_TitleLabelPrefab.transform.localPosition = m_TitleOrigin - new Vector3(((float)framelength + (float)titlelength - 80)/2, 0, 0);
            }
        }
        else
        {
            Logger.LogError("layoutGrid or digitPrefab is null for method ShowNumber.");
        }
    }
    public void ShowNumber(int num,bool pixelPrefect,UIGrid layoutGrid,UISprite digitPrefab,string spriteNamePrefix)
    {
        ShowNumber(num.ToString(), pixelPrefect, layoutGrid, digitPrefab, spriteNamePrefix);
    }

    public void ShowNumber(int num, bool pixelPerfect)
    {
        ShowNumber(num, pixelPerfect, m_LayoutGrid, m_DigitPrefab, m_SpriteNamePrefix);
    }
    public void ShowNumber(int num)
    {
        ShowNumber(num, m_PixelPerfect, m_LayoutGrid, m_DigitPrefab, m_SpriteNamePrefix);
    }

    public void ShowNumber(string num)
    {
        ShowNumber(num, m_PixelPerfect, m_LayoutGrid, m_DigitPrefab, m_SpriteNamePrefix);
    }

    /// <summary>
    /// The title is kept in a field, so every later ShowNumber call on this instance shows it again
    /// and positions the label again.
    /// </summary>
    public void ShowNumberWithTitle(int num, string titlestring)
    {
        Inputstring = titlestring;
        ShowNumber(num, m_PixelPerfect, m_LayoutGrid, m_DigitPrefab, m_SpriteNamePrefix);
    }

    public void ShowNumberWhitProcess(int num)
    {
        ShowNumber(num.ToString(), m_PixelPerfect, m_LayoutGrid, m_DigitPrefab, m_SpriteNamePrefix, true);
    }
    #endregion
}
