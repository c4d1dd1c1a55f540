/*
 * Debug entry point that hides the scenario UI and keeps itself across scene loads. It then loads,
 * in order, the start assets, a loading manager if none exists and the in-game assets, and finally
 * shows the scenario.
 */
using UnityEngine;
using System.Collections;


public class ScenarioDebugStartCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject scenario;

    void Awake()
    {
        if (null == scenario)
        {
            scenario = GameObject.Find("UI_Scenario");
        }

        scenario.SetActive(false);
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        yield return StartCoroutine(GameAssetInit.TryLoadStartAssets());

        if (null == LoadingManager.Instance)
        {
            yield return StartCoroutine(ResourceMgr.LoadAssetAsync<GameObject>(ResourcesType.Prefabs, "Tmp_LoadingManager", null));
        }

        yield return StartCoroutine(GameAssetInit.LoadInGameAssets());

        scenario.SetActive(true);
    }
}
