/*
 * Runs the PK opponent search panel. Show displays the player's own character and starts a search.
 * Each search, including one from OnExchangeClick, removes the previously shown opponent's role,
 * stops any pending creation coroutine, sends SelectOppoReq and shows the searching animation. The
 * response handler stores the opponent data and names, then a coroutine builds the opponent's
 * role, moves it into place hidden, waits three seconds and calls ShowOpponent, which sets up its
 * motion for the current scene and fills in the opponent info. mOpponentData, shared by all these
 * steps, is null until the first successful response.
 */
using System.Collections;

using UnityEngine;

using RoleCreation;

using Protocols;

/// <summary>
///perform for PK Match 
/// </summary>
public class PKMatchingController : NetworkBehaviour
{
    public CompetitorShow Self;
    public CompetitorShow Opponent;
    public GameObject Searching;
    public GameObject SearchCompletion;

    private SelectOppoRsp mOpponentData;
    private Coroutine mCreateOpponentRoutine;
    public string OpponentName
    {
        get
        {
            // Reads mOpponentData, which is null before the first successful response.
            return mOpponentData.opponent;
        }
    }
    public GameObject DressingBtn;
    private void Start()
    {
        // Enables the dressing button's scale effect and registers the select-opponent response
        // handler for this component.
        var dsec = GlobalFunc.ShowScaleEffect(DressingBtn);
        dsec.enabled = true;
        AddNetworkHandler(ProtoID.CMD_COMPETITION_SELECTOPPO_RSP, OnChangeOppoentRsp);
    }

    public void Show()
    {
        MatchController.Instance.SpecialBG.ShowPlayerBG(true);
        //self
        if (Self != null)
        {
            var pkData = MatchController.Instance.PKData;
            var actor = GameMainController.Instance.MainActor;
            // The player's side uses the main actor's body and name, with grade and itemPercent
            // from MatchController's PK data.
            Self.Show(actor.Body,
                actor.RoleAttribute.Name,
                pkData.grade,
                pkData.itemPercent);
        }
        gameObject.SetActive(true);
        ShowSearch();
    }

    private void InitHide()
    {
        if (Opponent != null)
        {
            Opponent.ShowInfos(false);
        }
        if (SearchCompletion)
        {
            SearchCompletion.SetActive(false);
        }
    }

    /// <summary>
    /// click change button 
    /// 点击换一个调用
    /// </summary>
    public void ShowSearch()
    {
        // Removes the role created for the last opponent so the next one replaces it;
        // mOpponentData keeps the old name until a new response arrives.
        if (mOpponentData != null)
        {
            //备份已经展示的的名字 下次点击换一个需要移除
            RoleCreation.RoleManager.Instance.RemoveRole(mOpponentData.opponent);
        }
        if (mCreateOpponentRoutine != null)
        {
            // Stops any role still being created so an earlier opponent cannot appear after the
            // new request.
            StopCoroutine(mCreateOpponentRoutine);
            mCreateOpponentRoutine = null;
        }
        //request opponent
        NetworkLogic.SendProto(new SelectOppoReq(), false);
        // Hides the opponent info and completion marker until the new result is ready.
        InitHide();
        PlaySearchAnimation(true);
    }

    private void OnChangeOppoentRsp(Protocol proto)
    {
        SelectOppoRsp rsp = proto.GetBody() as SelectOppoRsp;
        if (rsp != null)
        {
            // On an error code the network error is shown and the previous opponent data stays in
            // place; a body of another type is ignored.
            if (rsp.error == ErrorCode.SUCCESS)
            {
                mOpponentData = rsp;
                // The opponent name is stored both on MatchController and on GameMainController.
                MatchController.Instance.OpponentName = rsp.opponent;
                //保存给主cs
                GameMainController.Instance.MatchOpponentName = rsp.opponent;
                //创建对手模型
                PrepareOpponent(rsp.opponent, rsp.equips);
            }
            else
            {
                GlobalFunc.ShowNetworkError(rsp.error);
            }
        }
    }

    public void ShowOpponent()
    {
        //get opponent body
        GameObject Body = RoleManager.Instance.GetRoleBody(RoleType.Assemble, mOpponentData.opponent);
        // If the body is not found the opponent panel is not filled, but the search animation
        // still stops and the completion marker still shows.
        if (Body != null)
        {
            MotionController mc = Body.GetComponent<MotionController>();
            if (mc != null)
            {
                // Loads the opponent's motion group for the current scene so its animators get
                // controllers.
                mc.Initialize(SceneManager.CurScene);
            }
            if (Opponent != null)
            {
                //show others 
                Opponent.Show(Body, mOpponentData.opponent,
                    mOpponentData.grade, mOpponentData.percent);
            }
        }
        PlaySearchAnimation(false);
        if (SearchCompletion)
        {
            SearchCompletion.SetActive(true);
        }
    }

    /// <summary>
    /// play search animation
    /// </summary>
    /// <param name="isPlay"></param>
    private void PlaySearchAnimation(bool isPlay)
    {
        if (Searching)
        {
            Searching.SetActive(isPlay);
        }
    }

    private void PrepareOpponent(string oppoentName,
        System.Collections.Generic.List<int> equips)
    {
        //创建角色
        RoleCreation.CharacterOrder order = new RoleCreation.CharacterOrder();
        order.actorType = CharacterType.Player;
        order.RoleType = RoleType.Assemble;
        order.RoleName = oppoentName;
        // Converts the equip ids into the order's clothing before the role is created.
        order.TranslateCloths(equips);
        if (mCreateOpponentRoutine != null)
        {
            StopCoroutine(mCreateOpponentRoutine);
        }
        // Only one creation coroutine runs at a time, because any previous one is stopped first.
        mCreateOpponentRoutine = StartCoroutine(CreteOpponent(order, equips));
    }

    private IEnumerator CreteOpponent(RoleCreation.CharacterOrder order,
        System.Collections.Generic.List<int> equips)
    {
        RoleLoader loader = RoleManager.Instance.CreateRole(order);
        // Advances the loader by hand, one step per frame, until it reports completion.
        while (loader.MoveNext())
        {
            yield return null;
        }

        Actor actor = loader.GetRole as Actor;
        // The created actor's clothing dictionary is built from the same equip ids.
        actor.CurrentCloths = GlobalFunc.TranslateToDressDic(equips);
        // Uses mOpponentData.opponent, which OnChangeOppoentRsp set to the same name as
        // order.RoleName.
        GameObject opponent = RoleManager.Instance.GetRoleBody(
            RoleType.Assemble, mOpponentData.opponent);
        if (opponent != null)
        {
            Opponent.MoveToPosition(opponent);
            opponent.SetActive(false);
        }
        // The fixed 3 second wait keeps the search animation running before the opponent is
        // revealed.
        yield return new WaitForSeconds(3);
        ShowOpponent();
    }

    //PrepareOpponent等待动画
    private IEnumerator DelayToNextStep(float time)
    {
        yield return new WaitForSeconds(time);
        ShowOpponent();
    }

    /// <summary>
    /// 换一个
    /// </summary>
    public void OnExchangeClick()
    {
        // Choosing another opponent is the same as starting a new search.
        ShowSearch();
    }
}
