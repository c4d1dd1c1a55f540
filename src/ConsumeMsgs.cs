
/// <summary>
/// Two message keys, one for a consume event and one for its callback.
/// </summary>
public enum ConsumeMsgs
{
	DrawAccConsumeCallBack,
	DrawAccConsume
}
