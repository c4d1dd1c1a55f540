/// <summary>
/// What a system saves of itself before another system is entered (SceneManager.SaveSystemData).
/// IsRestore asks the system to restore that state when it is entered again through the stack.
/// </summary>
public class RuntimeSceneData
{
    public GameScene Scene;
    public bool IsRestore;

    public RuntimeSceneData(GameScene scene, bool isRestore)
    {
        Scene = scene;
        IsRestore = isRestore;
    }
}
