using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wardrobe screen (GameScene.Wardrobe): the closet with its filters and search, and a tip per
/// page (Tips, index = FirstShowType) that the closet shows while it lists search results.
/// </summary>
public class WardrobeController : UiLogicBase
{
    public static WardrobeController Instance { get; private set; }

    public ClosetController Closet;
    public List<GameObject> Tips = new List<GameObject>();

    protected override GameScene CurLogicScene
    {
        get { return GameScene.Wardrobe; }
    }

    void Awake()
    {
        Instance = this;
    }

    public override void OnDestroyEx()
    {
        base.OnDestroyEx();
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public override void InitSync(object[] args)
    {
        Closet.ShowCloset();
    }

    public void ShowTips(FirstShowType type)
    {
        for (int i = 0; i < Tips.Count; i++)
        {
            if (null != Tips[i])
            {
                Tips[i].SetActive(i == (int)type);
            }
        }
    }

    public void HideTips()
    {
        foreach (GameObject tips in Tips)
        {
            if (null != tips)
            {
                tips.SetActive(false);
            }
        }
    }

    public void OnBackClick()
    {
        SceneManager.Instance.BackToPrevSystem();
    }
}
