/*
 * Shows the player's new rank, as a plain number when it is below showMax and otherwise as a
 * percentage with the Prev marker, and plays a trigger sound. A screen click runs the stored
 * callback and hides the panel.
 */
using UnityEngine;

using System;

public class SelfRankUp : MonoBehaviour
{
    public GameObject Prev;
    public UILabel Rank;

    private Action onFinish;

    //from result rank up ui
    //and from friend rank update
    public void Show(int rank, int percent, int showMax, Action onFinish)
    {
        this.onFinish = onFinish;
        AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger16);
        if (Rank && Prev)
        {
            string str = string.Empty;
            // With showMax 100, rank 99 shows "99", but rank 100 shows the percentage.
            if (rank < showMax)
            {
                Prev.SetActive(false);
                str = rank.ToString();
            }
            else
            {
                Prev.SetActive(true);
                str = percent + "%";
            }
            Rank.text = str;
        }
        gameObject.SetActive(true);
    }

    public void OnScreenClick()
    {
        if(onFinish != null)
        {
            // The callback runs before the panel hides itself.
            onFinish();
        }
        gameObject.SetActive(false);
    }
}
