/*
 * Sends a redemption code to the server after a local format check, and turns the server's answer
 * into a short on-screen tip. Start registers the response handler. SendProto sends the request
 * only when the text passes the check. The handler chooses the tip text from the error code.
 */
using Protocols;

using System.Text.RegularExpressions;

using UnityEngine;

public class RedemptionCodeView : NetworkBehaviour
{
    /// <summary>
    /// Regex.IsMatch is unanchored, so the check passes when the text contains twenty consecutive
    /// digits anywhere. The whole text is then sent unchanged.
    /// </summary>
    private const string matchRegular = @"\d{20}";

    [SerializeField]
    private UIInput input;

    public void ResetInput()
    {
        input.value = string.Empty;
    }

    #region Start & Proto listening

    void Start()
    {
        AddNetworkHandler(Protocols.ProtoID.CMD_REDEEMCODE_DRAW_RSP, OnRedeemCodeDrawRsp);

    }

    private void OnRedeemCodeDrawRsp(Protocol proto)
    {
        // A body of another type gives null and is ignored with no tip.
        var rsp = proto.GetBody() as RedeemCodeDrawRsp;

        if(rsp != null)
        {
            string strTips = string.Empty;
            if(rsp.error == Error.ErrorID.None)
            {
                // Only a success clears the field. On failure the code stays in the field and can
                // be edited.
                input.value = string.Empty;
                strTips = GameConstDB.Instance.GetConstByKey("RedeemCodeSuccess");
            }
            else if(rsp.error == Error.ErrorID.RedeemCodeIsused)
            {
                strTips = GameConstDB.Instance.GetConstByKey("RedeemCodeIsused");
            }
            else if(rsp.error == Error.ErrorID.RedeemCodeTypeIsused)
            {
                strTips = GameConstDB.Instance.GetConstByKey("RedeemCodeTypeIsused");
            }
            else
            {
                // Any error other than the two "used" cases shows the generic invalid-code tip.
                strTips = GameConstDB.Instance.GetConstByKey("RedeemCodeInvalid");
            }

            TipsManager.Instance.ShowSmallTips(strTips);
        }
    }
    #endregion

    public void SendProto()
    {
        if (Regex.IsMatch(input.value, matchRegular))
        {
            RedeemCodeDrawReq req = new RedeemCodeDrawReq();
            req.code = input.value;
            NetworkLogic.SendProto(req, true);
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("RedeemCodeWrongTips"));
        }
    }

}
