/*
 * Shows the personal view of the boyfriend currently selected in logicCtrl: it fills the info
 * panel, picks a greeting, and moves the model and the shared model camera to the positions in
 * sceneCfg. The button handlers pass navigation back to logicCtrl. The zoom button tweens the
 * camera toward the boyfriend's full-body position and fades the zoomHideUIs group. ShowView must
 * run before the first zoom, because the zoom reads the staticData that ShowView stores.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBoyfriendShowCtrlVertical : MonoBehaviour
{
    [SerializeField]
    BoyFriendSceneCfg sceneCfg;

    [SerializeField]
    BoyFriendCtrlVertical logicCtrl;
    [SerializeField]
    UIBoyfriendInfo infoCtrl;
    [SerializeField]
    UILabel greetingLabel;
    [SerializeField]
    GameObject zoomHideUIs;
    [SerializeField]
    UILabel zoomLabel;
    BoyFriendData staticData;
    List<UITweener> zoomTweener = new List<UITweener>();

    bool isZoomForward = true;

    public void ShowView()
    {
        BoyFriendNetData netData = logicCtrl.CurNetData;
        staticData = logicCtrl.CurStaticData;
        infoCtrl.ShowInfo(netData, staticData);

        FavorStageInfo favorInfo = FavorStageInfoDB.Instance.GetFavorStageInfo(netData.Id, netData.CurFavorStage);
        if (favorInfo != null && favorInfo.GreetWords.Length > 0)
        {
            // Random.Range with int arguments excludes the maximum, so with 3 greetings greetIdx
            // is 0, 1 or 2. With no stage info or no words, the label keeps its previous text.
            int greetIdx = Random.Range(0, favorInfo.GreetWords.Length);
            greetingLabel.text = favorInfo.GreetWords[greetIdx];
        }

        BoyFriendModel model = logicCtrl.GetBoyfriendModel(netData.Id);
        if (model != null)
        {
            model.SetModelPosition(sceneCfg.PersionalModelPos);
            BackgroundManager.ModelCamera.transform.position = sceneCfg.PersionalCameraPos;
        }

        gameObject.SetActive(true);
    }

    public void OnClickBack()
    {
        logicCtrl.ShowDefaultView();
    }

    public void OnClickNote()
    {
        logicCtrl.ShowLoveNoteView();
    }

    public void OnClickSendGift()
    {
        logicCtrl.ShowSendGiftView();
    }

    public void OnClickWork()
    {
        logicCtrl.ShowWorkView();
    }

    public void OnClickDate()
    {
        logicCtrl.ShowDateMapView();
    }

    public void OnClickZoom()
    {
        // Both tweens are built on the first click only and reused after that, so the camera
        // target stays the one from that click. On the first click they run forward, the flag
        // becomes false and the label shows "-". On the next click Play(false) runs them backward,
        // the flag flips to true and the label shows "+".
        if (zoomTweener.Count == 0)
        {
            zoomTweener.Add(TweenPosition.Begin(BackgroundManager.ModelCamera.gameObject, zoomTime, staticData.FullCameraPos, true));
            zoomTweener.Add(TweenAlpha.Begin(zoomHideUIs, zoomTime, 0.0f));
            
            isZoomForward = false;
        }
        else
        {
            for (int i = zoomTweener.Count - 1; i >= 0; --i)
                zoomTweener[i].Play(isZoomForward);

            isZoomForward = !isZoomForward;            
        }

        zoomLabel.text = !isZoomForward ? "-" : "+";        
    }

    [SerializeField]
    float zoomTime = 0.25f;
}
