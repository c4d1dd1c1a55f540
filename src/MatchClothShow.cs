/*
 * Fills one clothing row with its icon, name and list number, plus a star row that lights the
 * first data.level stars.
 */
using UnityEngine;

public class MatchClothShow : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;
    public UIGrid StarGrid;
    public GameObject[] Stars;

    //序号
    public UILabel Number;

    //显识道具
    public void Show(ItemData data, int index)
    {
        if (Icon)
        {
            Icon.atlas = data.atlas;
            Icon.spriteName = data.icoName;
            Icon.MakePixelPerfect();
        }

        if (Name)
        {
            Name.text = data.name;
        }

        if (Number)
        {
            Number.text = index.ToString();
        }

        if (StarGrid)
        {
            // Stars change only when there are enough objects for the level; e.g. with 5 stars,
            // level 3 lights the first 3, while level 6 leaves them as they were.
            if (Stars.Length >= data.level)
            {
                for (int i = 0; i < Stars.Length; i++)
                {
                    Stars[i].SetActive(i < data.level ? true : false);
                }
            }
        }

        gameObject.SetActive(true);

        // The grid is repositioned after activation so it lays out the current stars.
        if (StarGrid)
            StarGrid.Reposition();
    }
}
