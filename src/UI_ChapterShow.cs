using Protocols;
using UnityEngine;

/// <summary>
/// One level spot on the map page, or a tile leading to the chapter before or after it.
/// </summary>
public class UI_ChapterShow : MonoBehaviour
{
    public UILabel NameLabel;
    public UISprite StateSprite;
    public UILabel GradeLabel;
    public GameObject SelectedMark;

    public int LevelId { get; private set; }
    public LevelCategory Levelcategory { get; private set; }
    public LevelData LocalLevelData { get; private set; }
    public OtomeLevel OtomeLevelData { get; private set; }

    public void Init(ChapterData chapter, OtomeMapData onLineMap)
    {
        Levelcategory = chapter.levelCategory;
        LevelId = chapter.levelCategory < LevelCategory.Finish ? chapter.LevelId : 0;
        LocalLevelData = LevelId != 0 ? SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(LevelId) : null;
        OtomeLevelData = LevelId != 0 && onLineMap != null ? onLineMap.GetOtomeLevel(LevelId) : null;
        // A spot with no level on this difficulty (a maiden level without a princess one) is a locked spot without a
        // name, which UIMapCtrl passes over on a click; only the chapter tiles name a text key.
        NameLabel.text = LocalLevelData != null ? LocalLevelData.LevelName : Levelcategory >= LevelCategory.Finish ? GameConstDB.Instance.GetConstByKey(chapter.name) : string.Empty;
        State state = OtomeLevelData != null ? OtomeLevelData.LevelState : State.locked;
        StateSprite.spriteName = state.ToString();
        GradeLabel.text = OtomeLevelData != null && state == State.passed ? OtomeLevelData.Grade.ToString() : string.Empty;
        transform.localPosition = chapter.position;
        SetSelected(false);
        gameObject.SetActive(true);
    }

    public void SetSelected(bool isSelected)
    {
        SelectedMark.SetActive(isSelected);
    }
}
