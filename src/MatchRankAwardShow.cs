/*
 * Fills the optional labels of one rank reward row and shows the object. A title carrying the
 * [END] marker switches, when Tips and Content are both assigned, to a tip-only view: the marker
 * is removed, so "Top 100[END]" becomes "Top 100", the tip shows and the reward content hides.
 */
using System;
using UnityEngine;

public class MatchRankAwardShow : MonoBehaviour {
    public UILabel Title;
    public UILabel Diamond;
    public UILabel Gold;
    public UILabel PKCoin;
    public UILabel Tips;
    public GameObject Content;
    private const string END = "[END]";

    public void Show(RankAwardData award) {
        if (Diamond) {
            Diamond.text = award.Diamond.ToString();
        }
        if (Gold) {
            Gold.text = award.Gold.ToString();
        }
        if (PKCoin) {
            PKCoin.text = award.PKCoin.ToString();
        }
        if (Title) {
            Title.text = award.Title;
        }
        if (Tips)
        {
            string show = award.Title;
            if (award.Title.Contains(END) && Content) {
                Tips.text = show.Replace(END, string.Empty);
                Tips.gameObject.SetActive(true);
                Content.SetActive(false);
            }
            else
                Tips.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }
}
