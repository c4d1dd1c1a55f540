using Protocols;

/// <summary>
/// When the server asks, the player is invited to rate the game; accepting is reported back.
/// </summary>
public static class EvaluateManager
{
    public static void ShowEvaluate()
    {
        TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("EvaluateTips"),
            () => NetworkLogic.SendProto(new EvaluateResponse(), false), null);
    }
}
