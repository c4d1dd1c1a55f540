/*
 * Shows a result score with either the win or the fail sprite-number display and activates only
 * that one; nothing happens unless both displays are assigned.
 */
using UnityEngine;

/// <summary>
/// ARENA_END界面 分数的显示
/// </summary>
public class MatchTotalScoreShow : MonoBehaviour
{
    public UI_SpriteNumberController Win;
    public UI_SpriteNumberController Fail;


    public void Show(bool isWin, int score)
    {
        if (Win != null && Fail != null)
        {
            UI_SpriteNumberController number = isWin ? Win : Fail;
            number.ShowNumber(score);
            Win.gameObject.SetActive(isWin);
            Fail.gameObject.SetActive(!isWin);
        }
    }
}
