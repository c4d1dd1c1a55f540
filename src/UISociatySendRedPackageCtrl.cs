/*
 * Loads the prefab through ResourceMgr on first use and keeps it in a static field for later
 * offers. Show fixes the diamonds and the share range. The plus and minus buttons move the share
 * count within that range, and send posts the request. Only a success reply hides the view and
 * broadcasts SendRedPackageNtf; an error reply shows the error and leaves the view open.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// Lets the player hand out a red packet in the guild after the server offered one: the diamonds
/// are fixed, the number of shares runs from minCount to maxCount.
/// </summary>
public class UISociatySendRedPackageCtrl : NetworkBehaviour
{
    private const string PrefabName = "SociatySendRedPackage";
    private static UISociatySendRedPackageCtrl s_Ctrl;

    public UILabel DiamondLabel;
    public UILabel CountLabel;
    private int m_Diamond;
    private int m_MinCount;
    private int m_MaxCount;
    private int m_Count;

    public static void ShowSociatySendRedPackageView(int diamond, int minCount, int maxCount)
    {
        if (s_Ctrl == null)
        {
            // If loading fails, the call shows nothing.
            s_Ctrl = ResourceMgr.LoadAsset<UISociatySendRedPackageCtrl>(AssetManage.AssetType.Prefab, PrefabName);
        }
        if (s_Ctrl != null)
        {
            s_Ctrl.Show(diamond, minCount, maxCount);
        }
    }

    private void Show(int diamond, int minCount, int maxCount)
    {
        m_Diamond = diamond;
        m_MinCount = minCount;
        // A max below the min is raised to the min, so min 5 and max 3 gives a fixed count of 5.
        m_MaxCount = Mathf.Max(minCount, maxCount);
        DiamondLabel.text = diamond.ToString();
        SetCount(m_MinCount);
        gameObject.SetActive(true);
    }

    private void SetCount(int count)
    {
        // Keeps the count inside the range, so plus at the max or minus at the min changes
        // nothing.
        m_Count = Mathf.Clamp(count, m_MinCount, m_MaxCount);
        CountLabel.text = m_Count.ToString();
    }

    public void OnClickAdd()
    {
        SetCount(m_Count + 1);
    }

    public void OnClickSubtract()
    {
        SetCount(m_Count - 1);
    }

    public void OnClickSend()
    {
        GuildSendRedEnvelopeReq req = new GuildSendRedEnvelopeReq();
        req.diamond = m_Diamond;
        req.count = m_Count;
        // The view stays open until OnSendRedEnvelopeRsp gets the reply.
        NetworkLogic.SendProto(req, true);
    }

    void Start()
    {
        // The reply handler is registered only once the object has started.
        AddNetworkHandler(ProtoID.CMD_GUILD_SENDREDENVELOPE_RSP, OnSendRedEnvelopeRsp);
    }

    private void OnSendRedEnvelopeRsp(Protocol proto)
    {
        GuildSendRedEnvelopeRsp rsp = proto.GetBody() as GuildSendRedEnvelopeRsp;
        if (rsp == null)
        {
            return;
        }
        if (rsp.error != 0)
        {
            GlobalFunc.ShowNetworkError(rsp.error);
            return;
        }
        gameObject.SetActive(false);
        // The next offer waiting in the queue shows now.
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.SendRedPackageNtf);
    }

    public override void OnDestroyEx()
    {
        // Clearing the static field lets the next ShowSociatySendRedPackageView call load the
        // prefab again.
        s_Ctrl = null;
        ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, PrefabName);
    }
}
