/*
 * Plays the result sequence for a dress evolution, from the material animation to the final
 * hand-off. ShowEvoulution resets the panel and stores the request data, the server response and
 * the finish callback. It then loads a display model and starts the material animation. When that
 * animation ends, its end event runs PlaySolvationEffect, and DelayToShowResult waits before
 * ShowResult picks the configured EvoResultType that matches the response result. Screen clicks
 * are ignored until that point. After it, OnScreenClick may show a reward and removes the display
 * role, and ShowRetrun either hands over to EvolutionReturnShow or calls the finish callback
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocols;
using RoleCreation;

/// <summary>
/// Configured per result kind; the length of Comment decides how many localized strings Awake loads
/// into it.
/// </summary>
[Serializable]
public class EvoResultType
{
    public EEvolveResult type;
    public GameObject ArtText;
    public string[] Comment;
    public TriggerSound Sound;
}

public class EvolutionResult : MonoBehaviour
{
    /// <summary>
    /// Looked up by result type with List.Find, so if types repeat the first entry wins and a
    /// missing type makes ShowResult log an error.
    /// </summary>
    public List<EvoResultType> Results = new List<EvoResultType>();
    public EvolutionReturnShow ReturnShowCtrl;

    public GameObject Success;
    public GameObject Failed;
    public UILabel SuccessComment;
    public UILabel FailedComment;
    public UILabel ItemName;
    public ModelShowFixCamera ModelShowCtrl;
    public UISprite[] Materials;
    public EvolutionAnimEvent EvolutionAnim;
    public GameObject[] SuccessEffects;
    public GameObject SolvationEffect;
    public GameObject Apprise;
    public TweenPosition ResultsParent;

    /// <summary>
    /// Seconds waited after the solvation effect (and the product model, if shown) before the
    /// result panel appears.
    /// </summary>
    public float EffectTime = 2f;
    /// <summary>
    /// The same name creates the display role in CreateEmptyActor and removes it in OnScreenClick,
    /// so both calls find the same role.
    /// </summary>
    string RoleName = "EvolutionModel";

    /// <summary>
    /// Product id stored by ShowResult; while it is zero, OnScreenClick skips the reward popup and
    /// goes straight to ShowRetrun.
    /// </summary>
    int mGetItemId = 0;

    System.Action mOnFinish;

    GameObject roleGo;

    EvolutionData mEvoData;

    ManufactureEvolveDressRsp mResultData;

    bool isUsedItem;

    /// <summary>
    /// Set only at the end of DelayToShowResult; OnScreenClick does nothing until then.
    /// </summary>
    bool isEndAnim;

    EvoResultType GetEvoResultByType(EEvolveResult type)
    {
        return Results.Find(m => m.type == type);
    }

    void Awake()
    {
        for (int i = 0; i < Results.Count; i++)
        {
            ImportDescripts(Results[i]);
        }
    }

    /// <summary>
    /// Builds keys from the enum name and the index, e.g. bigSuccess with index 1 gives
    /// "EvolutionbigSuccess1", and overwrites whatever strings were set in the inspector.
    /// </summary>
    void ImportDescripts(EvoResultType type)
    {
        for (int i = 0; i < type.Comment.Length; i++)
        {
            string key = "Evolution" + type.type.ToString() + i.ToString();
            type.Comment[i] = GameConstDB.Instance.GetConstByKey(key);
        }
    }

    /// <summary>
    /// Resets every panel, effect and the results tween, because the same component is reused for
    /// each evolution.
    /// </summary>
    void InitHide()
    {
        ShowAnim(false);
        if (Success && Failed)
        {
            Success.SetActive(false);
            Failed.SetActive(false);
        }
        foreach (EvoResultType type in Results)
        {
            type.ArtText.SetActive(false);
        }

        foreach (GameObject effect in SuccessEffects)
        {
            effect.SetActive(false);
        }
        Apprise.SetActive(false);

        if (SolvationEffect)
        {
            SolvationEffect.SetActive(false);
        }

        isEndAnim = false;
        // Rewinds and then disables the tween so it stays at its start pose until ShowRetrun plays
        // it.
        ResultsParent.ResetToBeginning();
        ResultsParent.enabled = false;
    }

    /// <summary>
    /// Must be run as a coroutine; the caller's onFinish is stored here and called only after the
    /// result panel is dismissed.
    /// </summary>
    public IEnumerator ShowEvoulution(EvolutionData evolData, ManufactureEvolveDressRsp rsp, bool isUsedItem, System.Action onFinish)
    {
        InitHide();
        mEvoData = evolData;
        mResultData = rsp;
        this.isUsedItem = isUsedItem;
        mOnFinish = onFinish;
        // The end event is registered before the animation object is activated, so the animation
        // ending always continues into PlaySolvationEffect.
        EvolutionAnim.SetAnimEndEvent(PlaySolvationEffect);
        // Nested iterators are stepped by hand with one frame per step; anything they yield, such
        // as a wait object, is dropped rather than honoured.
        var itor = CreateEmptyActor();
        while (itor.MoveNext())
        {
            yield return null;
        }
        // The third material (index 2) is shown as the starting model only when the data has at
        // least three entries.
        if (evolData.Materials.Count > 2)
        {
            itor = ShowModel(evolData.Materials[2].ItemId);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        ShowEvolutionAnim(evolData.Materials);
        gameObject.SetActive(true);
    }

    void PlaySolvationEffect()
    {
        SolvationEffect.SetActive(true);
        StartCoroutine(DelayToShowResult());
    }

    IEnumerator DelayToShowResult()
    {
        ShowAnim(false);
        // A failed result shows no product model.
        if (mResultData.result != EEvolveResult.failed)
        {
            var itor = ShowModel(mResultData.productDressId);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(EffectTime);
        ShowResult();
        // Clicks become active only after the result panel is up.
        isEndAnim = true;
    }

    public IEnumerator CreateEmptyActor()
    {
        RoleManager roleLoader = RoleManager.Instance;
        CharacterOrder Orderer = new CharacterOrder();
        Orderer.RoleType = RoleType.ClothesDisplay;
        Orderer.actorType = CharacterType.FemaleModel;
        Orderer.Sex = SexType.Female;
        Orderer.RoleName = RoleName;
        RoleLoader loader = roleLoader.CreateRole(Orderer);
        while (loader.MoveNext())
        {
            yield return null;
        }
        // If the created role is not a ModelDisplayActor, roleGo stays unset and ModelShowCtrl is
        // not initialized.
        ModelDisplayActor actor = loader.GetRole as ModelDisplayActor;
        if (actor != null)
        {
            roleGo = actor.Body;
            ModelShowCtrl.InitModelInfo(roleGo, actor);
        }
    }

    void ShowEvolutionAnim(List<MaterialEntry> materials)
    {
        // Icons are filled only when there are at least as many materials as sprite slots; with 3
        // slots and 2 materials nothing is filled and the animation is not shown.
        if (Materials.Length <= materials.Count)
        {
            for (int i = 0; i < Materials.Length; i++)
            {
                ItemData itemData = ItemDB.Instance.GetItemById(materials[i].ItemId);
                if (itemData != null)
                {
                    Materials[i].atlas = itemData.atlas;
                    Materials[i].spriteName = itemData.icoName;
                    Materials[i].gameObject.SetActive(true);
                }
            }
            ShowAnim(true);
        }
    }

    void ShowAnim(bool isShow)
    {
        if (EvolutionAnim)
        {
            EvolutionAnim.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Finishes at once when the controller is unassigned or the item id is unknown.
    /// </summary>
    IEnumerator ShowModel(int itemId)
    {
        IEnumerator itor = null;
        ItemData item = ItemDB.Instance.GetItemById(itemId);
        if (ModelShowCtrl != null && item != null)
        {
            itor = ModelShowCtrl.ModelItemDisplay(item);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    public void ShowResult()
    {
        SolvationEffect.SetActive(false);
        EEvolveResult result = mResultData.result;
        int itemId = mResultData.productDressId;
        EvoResultType type = GetEvoResultByType(result);
        if (type != null)
        {
            mGetItemId = itemId;
            // All five widgets must be assigned; otherwise only Apprise and the panel appear, with
            // no text, sound or art text.
            if (ItemName && Success && Failed && SuccessComment && FailedComment)
            {
                if (result == EEvolveResult.failed)
                {
                    Failed.SetActive(true);
                    if (type.Comment.Length > 1)
                    {
                        // Failure uses Comment[1] when an item was used and Comment[0] otherwise,
                        // and needs at least two entries to set any text.
                        FailedComment.text = isUsedItem ? type.Comment[1] : type.Comment[0];
                    }
                }
                else
                {
                    foreach(GameObject effect in SuccessEffects)
                    {
                        effect.SetActive(true);
                    }
                    Success.SetActive(true);
                    ItemData itemData = ItemDB.Instance.GetItemById(itemId);
                    if (itemData != null)
                    {
                        ItemName.text = itemData.name;
                    }
                    if (type.Comment.Length > 0)
                    {
                        SuccessComment.text = type.Comment[0];
                    }
                }
                AudioController.Instance.PlayTriggerSound(type.Sound);
                type.ArtText.SetActive(true);
            }
            Apprise.SetActive(true);
            gameObject.SetActive(true);
        }
        else
        {
            Logger.LogError("Evolution result data is not found , check it !");
        }
    }


    public void OnScreenClick()
    {
        if (!isEndAnim)
        {
            return;
        }
        if (mGetItemId != 0)
        {
            var rewardItem = new RewardItem
            {
                type = RewardType.Item,
                value = mGetItemId,
                count = 1
            };
            var rewardItemList = new List<RewardItem>();
            rewardItemList.Add(rewardItem);
            // One reward of count 1; ShowRetrun runs as the popup's close callback.
            AwardItemController.Show(rewardItemList, () => { ShowRetrun(); }, true, 6, false);
        }
        else
        {
            ShowRetrun();
        }
        // The display role is removed as soon as the click is handled, whether or not a reward
        // popup opened.
        RoleManager.Instance.RemoveRole(RoleType.ClothesDisplay, RoleName);
    }

    void ShowRetrun()
    {
        if (SolvationEffect)
        {
            SolvationEffect.gameObject.SetActive(false);
        }
        foreach(GameObject effect in SuccessEffects)
        {
            effect.SetActive(false);
        }
        // Unlike InitHide, this path checks ResultsParent for null before using it.
        if (ResultsParent)
        {
            ResultsParent.enabled = true;
            ResultsParent.ResetToBeginning();
            ResultsParent.PlayForward();
        }
        // A plain success calls mOnFinish straight away. Other results first show ReturnShowCtrl,
        // whose OnClose then calls mOnFinish. Without ReturnShowCtrl, mOnFinish is called
        // directly.
        if (ReturnShowCtrl && mResultData.result != EEvolveResult.success)
        {
            ReturnShowCtrl.Show(mResultData.result, mEvoData, () =>
            {
                if (mOnFinish != null)
                {
                    mOnFinish();
                }
            });
        }
        else if (mOnFinish != null)
        {
            mOnFinish();
        }
    }
}
