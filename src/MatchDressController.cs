/*
 * Puts the PK level data's name on the title label, if assigned.
 */
using UnityEngine;

public class MatchDressController : MonoBehaviour
{
    public UILabel PKTitle;

    public void Show(PkLevelData data)
    {
        if (PKTitle)
        {
            PKTitle.text = data.Name;
        }
    }
}
