/*
 * Shows a suit's name and dresses the display model in its clothes, loading the prefab only while
 * no instance is held and reusing it on later calls. Closing hides the model and the panel.
 */
using UnityEngine;

/// <summary>
/// Shows a chapter's collection suit on the model over the map, until closed.
/// </summary>
public class SuitCollectShow : MonoBehaviour
{
    private const string PrefabName = "SuitCollectShow";
    public static SuitCollectShow Instance;

    public UILabel NameLabel;
    public int CameraDepth = 5;
    public Vector3 CameraPos;
    public Vector3 CameraRot;

    public bool IsShowSuit { get; private set; }

    public static void ShowSuit(int suitId)
    {
        if (Instance == null)
        {
            Instance = ResourceMgr.LoadAsset<SuitCollectShow>(AssetManage.AssetType.Prefab, PrefabName);
        }
        if (Instance != null)
        {
            Instance.Show(suitId);
        }
    }

    private void Show(int suitId)
    {
        SuitData suit = SuitdataDB.Instance.GetSuitData(suitId);
        // An unknown suit id returns early, leaving the panel and IsShowSuit as they were.
        if (suit == null)
        {
            return;
        }
        NameLabel.text = suit.SuitName;
        gameObject.SetActive(true);
        ModelDisplayCtrl.DisplayClothes(suit.SuitIds, CameraDepth, CameraPos, CameraRot);
        IsShowSuit = true;
    }

    public void OnClickClose()
    {
        ModelDisplayCtrl.Hide();
        IsShowSuit = false;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Only the held instance clears Instance and unloads the prefab; destroying any other copy
        // leaves both alone.
        if (Instance == this)
        {
            Instance = null;
            ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, PrefabName);
        }
    }
}
