/*
 * Runs a pick-one-of-two outfits screen: two models are dressed in themed outfits and, once
 * scored, the winner is compared with the player's pick. InitView prepares the object with the
 * role camera and UI hidden, loads the background and calls ShowView, which reads the theme,
 * starts the dressing coroutine and fills the labels. The coroutine stores the image list in
 * suitList and may swap its first two entries, and ShowGrade and GetSuitId later index that same
 * order. OpenView and CloseView switch the role camera against the background cameras and the
 * notice bar, and disabling the object closes the view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;

public class ActivitySelectClothesCtrl : MonoBehaviour
{
    public PlayerDisplay[] mainDisplays;
    public string[] modelNames;

    /// <summary>
    /// Free selection count shown next to the remaining count; set by InitView.
    /// </summary>
    private int freeCount = 0;
    /// <summary>
    /// Suit ids in display order, where index i is worn by mainDisplays[i]; assigned when
    /// UpdateRole starts running.
    /// </summary>
    private List<int> suitList;
    private SelectClothesThemeData themeInfo = null;

    public Camera ShowRoleCamera;
    public UITexture UIBG;
    public UILabel UIThemeName;
    public UILabel UIRightCount;
    public UILabel UIRemainCount;
    public GameObject UIViewGo;

    public OtomeButton[] SelectBtns;
    public UILabel[] SelectBtnInfos;
    public ActivitySelectScoreCtrl[] mScoreCtrl;
    public ActivitySelectScoreCtrl mResultCtrl;
    public GameObject EventMarking;    

    // 资源引用管理
    private AssetNameCache assetCache = new AssetNameCache();
    #region 外部接口

    public void InitView(Protocols.SelectClothesInfo info, int free)
    {
        gameObject.SetActive(true);
        ShowRoleCamera.enabled = false;
        UIViewGo.SetActive(false);
        EventMarking.SetActive(false);
        freeCount = free;
        LodBg();
        ShowView(info);
    }

    public void OpenView()
    {
        CanShowOtherCamera(false);
        gameObject.SetActive(true);
        ShowRoleCamera.enabled = true;
        if (UIViewGo != null) UIViewGo.SetActive(true);
        if (NoticeController.Instance != null)
        {
            NoticeController.Instance.Show(false);
        }
    }

    public void CloseView()
    {
        CanShowOtherCamera(true);
        gameObject.SetActive(false);
        ShowRoleCamera.enabled = false;
        if (NoticeController.Instance != null)
        {
            NoticeController.Instance.Show(true);
        }
    }

    /// <summary>
    /// The background and effect cameras run only while the role camera is off, and the other way
    /// round.
    /// </summary>
    private void CanShowOtherCamera(bool can)
    {
        BackgroundManager.BackgroundCamera.enabled = can;
        BackgroundManager.ScreenEffectCam.enabled = can;
        BackgroundManager.EnableModelCamera = can;
    }
    /// <summary> 显示 </summary>
    /// <param name="info"></param>
    public void ShowView(Protocols.SelectClothesInfo info)
    {
        EventMarking.SetActive(false);
        // The theme comes from the first image as received, before UpdateRole may swap the order.
        themeInfo = SingletonVirtualDataBase<SelectClothesThemeDB>.Instance.GetThemeDataById(info.Images[0]);
        // Dressing runs over several frames, so UpdateUI below fills the labels before the models
        // are ready.
        Timer.StartCoroutine(UpdateRole(info.Images));
        UpdateUI(info);
    }

    private void LodBg()
    {
        // Loads only when no texture is set yet, so repeated InitView calls don't reload it; the
        // name is cached even when loading fails.
        if (UIBG && UIBG.mainTexture == null)
        {
            string assetName = "SelectClothsBG";
            Texture tex = ResourceMgr.LoadAsset<Texture>(AssetManage.AssetType.Texture, assetName);
            assetCache.Cache(AssetManage.AssetType.Texture, assetName);
            if (tex)
            {
                UIBG.mainTexture = tex;
            }
            else
            {
                Logger.LogError("[LOAD RES FAILED] name is SelectClothsBG");
            }
        }
    }
    private void OnDestroy()
    {
        assetCache.UnloadAll();
    }
    /// <summary> 更新界面信息 </summary>
    /// <param name="info"></param>
    public void UpdateUI(Protocols.SelectClothesInfo info)
    {
        if (UIThemeName)
        {
            UIThemeName.text = themeInfo.ThemeName;
        }
        if (UIRightCount)
        {
            UIRightCount.text = info.RightCount.ToString();
        }
        UpdateRemain(info.RemainSelectCount);
        // Every select button is reset to the true state for a new round.
        for (int i = 0; i < SelectBtns.Length; i++)
        {
            SetBtnState(i, true);
        }
    }
    public void UpdateRemain(int remainCount)
    {
        if (UIRemainCount)
        {
            // The SelectClothesRemainCount template gets the remaining count, then the free count.
            UIRemainCount.text = string.Format(GameConstDB.Instance.GetConstByKey("SelectClothesRemainCount"), remainCount, freeCount);
        }
    }
    /// <summary> 更新角色 </summary>
    /// <param name="images"></param>
    public IEnumerator UpdateRole(List<int> images)
    {
        // The list is kept by reference, so the swap below also reorders the caller's Images list.
        suitList = images;
        DisorderSuitList();
        for (int i = 0; i < suitList.Count; i++)
        {
            SelectClothesThemeData themeData = SingletonVirtualDataBase<SelectClothesThemeDB>.Instance.GetThemeDataById(suitList[i]);
            // Suits without theme data, or beyond the number of displays, are skipped.
            if (themeData != null && mainDisplays.Length > i)
            {
                for (int j = 0; j < themeData.ThemeItems.Count; j++)
				{
                    Logger.Log(string.Format("[SelectUpdateRole] suit{0} item {1} themeId {2}",i, themeData.ThemeItems[j],themeData.Id));
				}
                // The display's enumerator is stepped here with one frame yielded per step, so the
                // models load one after another rather than at once.
                IEnumerator itor = mainDisplays[i].SimpleShow(modelNames[i], themeData.ThemeItems, null);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
        CheckShowRight();
    }
    /// <summary> 检测并显示正确的衣服 </summary>
    private void CheckShowRight()
    {
        // Two or fewer children under the role camera leave nothing to dedupe.
        int showCount = ShowRoleCamera.transform.GetChildCount();
        if (showCount <= 2)
        {
            return;
        }
        Logger.LogWarning(string.Format("[ActivitySelectClothes] showCount is {0}", showCount));
        {
            // Each pair with the same name deactivates the earlier child, e.g. children A, B, A
            // deactivate child 0; deactivated children still count, so the loop bound does not
            // change.
            for (int i = 0; i < showCount; i++)
            {
                for (int j = i + 1; j < showCount; j++)
                {
                    var iChild = ShowRoleCamera.transform.GetChild(i);
                    var jChild = ShowRoleCamera.transform.GetChild(j);
                    Logger.Log(string.Format("{0}:{1} {2}:{3}", i, iChild.name, j, jChild.name));
                    if (iChild.name == jChild.name)
                    {
                        iChild.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary> 随机suit序列 </summary>
    private void DisorderSuitList()
    {
        // Range with int bounds 0 and 2 returns 0 or 1, so the first two suits swap half the time;
        // the list needs at least two entries.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            int temp = suitList[0];
            suitList[0] = suitList[1];
            suitList[1] = temp;
        }
    }

    public void SetBtnState(int index, bool state)
    {
        if (index < SelectBtns.Length)
        {
            SelectBtns[index].SetSwitchState(state);
            // The key joins "SelectClothes" with the bool's text, giving SelectClothesTrue or
            // SelectClothesFalse; only the length of SelectBtns bounds index.
            SelectBtnInfos[index].text = GameConstDB.Instance.GetConstByKey(string.Format("{0}{1}", "SelectClothes", state));
        }
    }

    public void ShowGrade(Dictionary<int, int> results, int currSelectIndex)
    {
        EventMarking.SetActive(true);
        // Grading needs exactly two suits, each with a score in results.
        if (suitList.Count != 2
            || !results.ContainsKey(suitList[0])
            || !results.ContainsKey(suitList[1]))
        {
            Logger.LogError("[SelectClothesCtrl] suitList is wrong!");
            return;
        }

        // Suit 0 wins only with a strictly higher score, so a tie goes to suit 1, e.g. 80 against
        // 80 gives winType 1.
        int winType = results[suitList[0]] > results[suitList[1]] ? 0 : 1;
        for (int i = 0; i < 2; i++)
        {
            mScoreCtrl[i].ShowSocre(results[suitList[i]], winType == i);
        }

        if (mResultCtrl)
        {
            // currSelectIndex is an index in suitList order, so the player wins when it equals
            // winType.
            mResultCtrl.ShowResult(winType == currSelectIndex);
        }
    }

    public int GetSuitId(int index)
    {
        // Indexes past the end return -1.
        if (index < suitList.Count) return suitList[index];
        return -1;
    }

    #endregion
    void OnDisable()
    {
        // Disabling restores the other cameras and the notice bar even when CloseView was not
        // called.
        CloseView();
    }
}
