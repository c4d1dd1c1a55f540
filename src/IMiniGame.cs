/// <summary>
/// Contracts between a mini-game and its host. The host starts, pauses and exits the game, and the
/// game reports its result back.
/// </summary>
public interface IMiniGameCtrl
{
    void StartGame(IMiniGameHolder gameHolder, params object[] args);
    void Pause(bool isPause);
    void ExitGame();
}

public interface IMiniGameHolder
{
    void ShowRank();
    void GameOver(Protocols.MiniGameRsltRsp gameRst);
}
