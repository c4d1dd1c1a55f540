/*
 * Draws one reward cell in an activity list and sends a claim request when it is clicked.
 * DrawItemShow sets the icon and name and copies the enable, put and index state from the given
 * cell. It then shows the put marker, turns the button on or off, and drives the yellow outline
 * and glow effect. The outline also stays on for special seven-day items. OnRewardClick plays a
 * click sound and sends ActivityPutRewardReq with this cell's index and activityId.
 */
using UnityEngine;
public class UI_RewardShow : MonoBehaviour
{
    public UISprite RewardIcon;

    public UILabel RewardIconName;

    public GameObject Put;
    public GameObject mask;

    [HideInInspector]
    public bool enable;

    [HideInInspector]
    public int index;

    [HideInInspector]
    public bool isPut;

    [HideInInspector]
    public int activityId;

    public UILabel speciatyDayLab;
    public UISprite sevenDayLogo;
    public GameObject yellowOutSide;
    private GameObject effectObject;
    private bool isSpecail;

    public void InitSpeciatyItem(bool isSpecitay,int days)
    {
        isSpecail = isSpecitay;
        sevenDayLogo.gameObject.SetActive(isSpecitay);
        speciatyDayLab.enabled = isSpecitay;
        // The day text is filled even when the label is disabled.
        speciatyDayLab.text = string.Format( GameConstDB.Instance.GetConstByKey("SevenDayDesTitle"),days);
    }

    public void DrawItemShow(ItemData data, UI_RewardShow reward, bool isShow = true)
    {
        if(RewardIcon && data != null)
        {
            RewardIcon.atlas = data.atlas;
            RewardIcon.spriteName = data.icoName;
            RewardIconName.text = data.name;
        }

        RewardIconName.gameObject.SetActive(isShow);
        // The cell's state is copied from the given reward, not from data.
        isPut   = reward.isPut;
        enable  = reward.enable;
        index   = reward.index;

        mask.SetActive(!enable && !isPut);
        Put.gameObject.SetActive(isPut);
        gameObject.GetComponent<UIButton>().enabled = enable;
        // The glow shows only for a reward that is enabled and not yet put.
        RefurshEffectState(enable && !isPut);
        mask.SetActive(false);
    }

    private void RefurshEffectState(bool isShow)
    {
        // The outline shows for a claimable cell and for any special cell.
        yellowOutSide.gameObject.SetActive(isShow || isSpecail);
        if(isShow)
        {
            if(effectObject == null)
            {
                // The effect is loaded once and reused; each show reparents it here, centres it
                // and scales it by 568.
                effectObject = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, "effect_ui_12");
            }
            if(effectObject != null)
            {
                effectObject.transform.parent = transform;
                effectObject.transform.localPosition = Vector3.zero;
                effectObject.transform.localScale = Vector3.one * 568f;
            }
        }
        // Hides an already loaded effect when isShow is false.
        if(effectObject != null)
        {
            effectObject.SetActive(isShow);
        }
    }

    public void OnRewardClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // The index and activityId set on this cell are what the request identifies the reward by.
        Protocols.ActivityPutRewardReq proto = new Protocols.ActivityPutRewardReq();
        proto.index = index;
        proto.id = activityId;
        NetworkLogic.SendProto(proto, false);
    }
}
