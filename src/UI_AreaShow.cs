using UnityEngine;

/// <summary>
/// One chapter in the map's chapter list.
/// </summary>
public class UI_AreaShow : MonoBehaviour
{
    public UILabel NameLabel;

    public int ChapterId { get; private set; }

    public void Init(MapData map)
    {
        ChapterId = map.id;
        NameLabel.text = map.Des;
        gameObject.SetActive(true);
    }
}
