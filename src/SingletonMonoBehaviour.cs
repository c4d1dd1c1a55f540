/*
 * Generic base that gives each MonoBehaviour subclass T one shared instance. Instance first looks
 * for an existing T in the scene, creates a GameObject with a T if none is found, and marks it to
 * survive scene loads. Awake destroys any later duplicate and calls Init for the instance that is
 * kept.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : MonoBehaviour
{
    static T m_Instance = null;

    void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            // The duplicate's whole GameObject is destroyed at once, not only this component.
            DestroyImmediate(gameObject);
        }
        else
        {
            m_Instance = Instance;

            Init();
        }
    }

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // 从场景中查找
                m_Instance = (T)FindObjectOfType(typeof(T));

                if (m_Instance == null)
                {
                    // 挂脚本
                    m_Instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                }

                // 不随场景切换销毁此对象
                DontDestroyOnLoad(m_Instance.gameObject);
            }

            return m_Instance;
        }
    }

    public static void RemoveInstance()
    {
        if (m_Instance != null)
        {
            // Destroys the stored component but does not set m_Instance to null.
            Destroy(m_Instance);
        }
    }


    /// <summary>
    /// Init in Awake().
    /// 在Awake()中初始化
    /// </summary>
    protected virtual void Init() { }

}
