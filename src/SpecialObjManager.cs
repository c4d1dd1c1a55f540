/*
 * Tracks objects that should survive scene loads, sorted into two lists. Objects registered
 * without saveForClear can later be destroyed together by ClearUnsavedObjects, while saved ones
 * persist. Destroy removes an object from the unsaved list before destroying it, so lists hold no
 * stale entries for objects destroyed through it.
 */
using System.Collections.Generic;
using UnityEngine;

//不销毁的对象管理类
public class SpecialObjManager
{
    static public readonly SpecialObjManager Instance = new SpecialObjManager();

    /// <summary>
    /// Objects registered with saveForClear set are kept here and are never touched by
    /// ClearUnsavedObjects.
    /// </summary>
    List<Object> savePersistentObjs = new List<UnityEngine.Object>();
    List<Object> unsavePersistentObjs = new List<UnityEngine.Object>();

    private SpecialObjManager()
    {
    }

    public static void DontDestroyOnLoad(Object persistentObj, bool saveForClear = false)
    {
        // Null input and objects already in either list are ignored, so each object sits in at
        // most one list.
        if (persistentObj == null ||
            Instance.unsavePersistentObjs.Contains(persistentObj) ||
            Instance.savePersistentObjs.Contains(persistentObj))
        {
            return;
        }

        if (saveForClear)
        {
            Instance.savePersistentObjs.Add(persistentObj);
        }
        else
        {
            Instance.unsavePersistentObjs.Add(persistentObj);
        }
        Object.DontDestroyOnLoad(persistentObj);
    }

    public static void ClearUnsavedObjects()
    {
        // The loop walks backwards because Destroy removes each entry from this same list, and
        // going backwards keeps the remaining indices valid.
        for (int i = Instance.unsavePersistentObjs.Count - 1; i >= 0; i--)
        {
            Object unsavedObj = Instance.unsavePersistentObjs[i];
            if (unsavedObj != null)
            {
                Destroy(unsavedObj);
            }
        }
        // Clears whatever is left, including null entries that the loop skipped.
        Instance.unsavePersistentObjs.Clear();
    }

    public static bool Destroy(Object obj)
    {
        if (null == obj)
        {
            return false;
        }
        if (Instance.unsavePersistentObjs.Contains(obj))
        {
            Instance.unsavePersistentObjs.Remove(obj);
        }
        // A Transform is swapped for its GameObject because Unity refuses to destroy a Transform
        // component on its own.
        Transform objAsTrans = obj as Transform;
        Object.Destroy(objAsTrans != null ? objAsTrans.gameObject : obj);
        return true;
    }
}
