/// <summary>
/// A table reached through the static Instance: the first read loads it through DatabaseMgr from
/// the prefab named like T (kept under the persistent database parent), later reads reuse it
/// until it is destroyed.
/// </summary>
public class SingletonVirtualDataBase<T> : AutoImportDatabase where T : AutoImportDatabase
{
    static T instance;

    public static T Instance
    {
        get
        {
            UnityEngine.Object current = instance;
            if (current == null)
            {
                instance = DatabaseMgr.GetGameDB<T>(true);
            }
            return instance;
        }
    }
}
