/*
 * Switches a love note panel between gift, archive and ability tabs for the boyfriend held by
 * logicCtrl. ShowLoveNote() opens the panel. If startToggle is already on, it shows the default
 * tab directly; otherwise it only turns the toggle on. The ShowLoveNote(ELoveNoteType) overload
 * does nothing until the panel has been opened. It reloads net and static data from logicCtrl,
 * hides every tab and fills the chosen one. Gift notes are placed by finding each owned note id in
 * the static note list and parenting a pooled item under the content child at that same index.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class UILoveNoteCtrlVertical : MonoBehaviour
{
    [SerializeField]
    private BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    private UINoteArchiveCtrlVertical archiveCtrl;
    [SerializeField]
    private UINoteAbilityCtrlVertical abilityCtrl;
    [SerializeField]
    private UILabel loveNoteTitle;
    [SerializeField]
    private UIToggle startToggle;
    [SerializeField]
    private UI_LoveNoteItem noteItemPrefab;
    [SerializeField]
    private Transform giftContentTrans;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UISprite backgroundSprite;

    private ELoveNoteType curNoteType;
    private List<LoveNote> curStaticData;

    private List<UI_LoveNoteItem> giftItemCtrls = new List<UI_LoveNoteItem>();

    private BoyFriendNetData netData;
    private BoyFriendData staticData;
    private ELoveNoteType defaultNoteType = ELoveNoteType.Archive;

    /// <summary>
    /// Set on the first open and never cleared, so tab requests before the first ShowLoveNote() are
    /// ignored.
    /// </summary>
    private bool isOpened;

    public void ShowLoveNote()
    {
        // Leftover items are hidden here only on the first open.
        if (!isOpened)
        {
            _HideAllNoteItems();
        }
        isOpened = true;
        gameObject.SetActive(true);
        // Setting the toggle to true when it is already true is no change, so the default tab is
        // shown directly.
        if (startToggle.value)
        {
            ShowLoveNote(defaultNoteType);
        }
        else
        {
            startToggle.value = true;
        }
        scrollView.ResetPosition();
        backgroundSprite.MakePixelPerfect();
    }

    public void ShowLoveNote(ELoveNoteType noteType)
    {
        if (!isOpened)
        {
            return;
        }
        if (!GlobalFunc.CheckField("UILoveNoteCtrlVertical.ShowLoveNote(LoveNoteType)", LoveNoteDB.Instance, logicCtrl))
        {
            return;
        }
        netData = logicCtrl.CurNetData;
        staticData = logicCtrl.CurStaticData;
        _HideAllNoteItems();
        // The gift tab uses a fixed title from GameConstDB; the archive and ability tabs show the
        // boyfriend's name.
        loveNoteTitle.text = noteType == ELoveNoteType.Gift ? GameConstDB.Instance.GetConstByKey("LoveNoteGiftTitle") : staticData.Name;
        switch (noteType)
        {
            case ELoveNoteType.Gift:
                ShowGift();
                break;
            case ELoveNoteType.Archive:
                archiveCtrl.ShowArchives(logicCtrl.CurStaticData, netData.Archives);
                break;
            case ELoveNoteType.Ability:
                abilityCtrl.ShowAbilities(netData);
                break;
        }
        curNoteType = noteType;
        backgroundSprite.MakePixelPerfect();
        scrollView.ResetPosition();
    }

    private void ShowGift()
    {
        if (!GlobalFunc.CheckField("UILoveNoteCtrlVertical.ShowGift", netData, LoveNoteDB.Instance))
        {
            return;
        }
        List<int> noteDatas = netData.GetLoveNoteDatas(ELoveNoteType.Gift);
        curStaticData = LoveNoteDB.Instance.GetLoveNotes(netData.Id, ELoveNoteType.Gift);
        if (curStaticData != null)
        {
            Transform target = null;
            PlayerPrefInfo info = null;
            UI_LoveNoteItem itemCtrl = null;
            int index = 0;
            int objIndex = 0;
            // Item objects are pooled by position in noteDatas. objIndex reuses entries of
            // giftItemCtrls and instantiates only when the pool is too short. For example, 3 owned
            // notes with 2 pooled items reuse both and create one.
            foreach (int infoId in noteDatas)
            {
                info = GetPrefInfo(infoId, out index);
                if (giftItemCtrls.Count > objIndex)
                {
                    itemCtrl = giftItemCtrls[objIndex];
                }
                else
                {
                    itemCtrl = Instantiate(noteItemPrefab) as UI_LoveNoteItem;
                    if (itemCtrl != null)
                    {
                        giftItemCtrls.Add(itemCtrl);
                    }
                }
                // Notes whose id is not in curStaticData get index -1 and are skipped, but they
                // still use up a pooled item slot.
                if (index >= 0 && itemCtrl != null)
                {
                    // The slot is the child of giftContentTrans at the note's position in the
                    // static list, so the child order must match the order from LoveNoteDB.
                    target = giftContentTrans.GetChild(index);
                    itemCtrl.transform.parent = target;
                    // The second argument marks the note as new when its id is in
                    // NewLoveNoteItmes.
                    itemCtrl.InitNoteItem(info, netData.NewLoveNoteItmes.Contains(infoId));
                }
                objIndex++;
            }
            netData.RemoveNewNoteItems(curNoteType);
        }
    }

    public void OnClickBack()
    {
        _HideAllNoteItems();
        logicCtrl.ShowPersonalView(netData.Id);
    }

    /// <summary>
    /// Linear search of curStaticData by Preference.InfoId. It returns the preference and its
    /// index, or null and -1 when no entry matches. With ids [5, 8, 9] and infoId 8, the index is
    /// 1.
    /// </summary>
    private PlayerPrefInfo GetPrefInfo(int infoId, out int infoIndex)
    {
        infoIndex = 0;
        while (infoIndex < curStaticData.Count)
        {
            if (curStaticData[infoIndex].Preference.InfoId == infoId)
            {
                return curStaticData[infoIndex].Preference;
            }
            infoIndex++;
        }
        infoIndex = -1;
        return null;
    }

    /// <summary>
    /// Hides the pooled gift items and both sub-tab roots; the panel itself stays active.
    /// </summary>
    private void _HideAllNoteItems()
    {
        foreach (var item in giftItemCtrls)
        {
            item.gameObject.SetActive(false);
        }
        abilityCtrl.gameObject.SetActive(false);
        archiveCtrl.gameObject.SetActive(false);
    }
}
