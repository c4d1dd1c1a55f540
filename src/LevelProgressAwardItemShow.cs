/*
 * A grid cell for one level-progress award entry: UILevelProgressAward's grid callback calls
 * InitUI with each LevelProgress and then sets controller.
 */
using UnityEngine;

public class LevelProgressAwardItemShow : MonoBehaviour
{
    #region Field
    public UISprite Icon;
    public UISprite Icon1;
    public UILabel Name;
    public UILabel Name1;
    public UILabel Tips;

    public UIButton button;
    /// <summary>
    /// This is set right after InitUI by UILevelProgressAward, so it is still unset while InitUI
    /// runs.
    /// </summary>
    public UILevelProgressAward controller;
    public UIAtlas DefaultAtlas;

    public LevelProgress data;

    private int levelid;
    #endregion
    #region Event
    public void OnItemClick()
    {
    }
    #endregion
    #region Function
    public void InitUI(LevelProgress data)
    {
    }
    #endregion
}
