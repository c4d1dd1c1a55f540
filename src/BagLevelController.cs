/*
 * Fills a level title label and an optional tips panel with a theme and description, taken from an
 * EnterPkRsp, from SociatyLevelData or from a plain title. Each of the three init methods closes
 * the tips panel first.
 */
using UnityEngine;
using Protocols;
using Otome.SocialDatas;

public class BagLevelController : MonoBehaviour
{

    public UILabel Theme;
    public GameObject Tips;
    public UILabel TipsTheme;
    public UILabel Describe;


    private EnterPkRsp mData;
    public void Init(EnterPkRsp data)
    {
        if (Tips) { Tips.SetActive(false); };
        if (data != null)
        {
            mData = data;
            if (Theme)
            {
                Theme.text = data.theme;
            }

            if (TipsTheme)
            {
                TipsTheme.text = mData.theme;
            }

            if (Describe)
            {
                Describe.text = mData.themeDesc;
            }
        }
    }

    public void InitSociatyTips(SociatyLevelData sociatyLevelData)
    {
        if (Tips) { Tips.SetActive(false); };
        // Unlike the other init methods, this one writes the labels without null checks.
        Theme.text = sociatyLevelData.Name;
        TipsTheme.text = sociatyLevelData.Name;
        Describe.text = sociatyLevelData.LevelDes;
    }

    public void Init(string title)
    {
        if (Theme) { Theme.text = title; }
        if (Tips) { Tips.SetActive(false); };
    }

    public void OnTipsClick()
    {
        Tips.SetActive(!Tips.activeSelf);
    }
}
