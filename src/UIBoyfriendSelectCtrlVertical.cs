/*
 * Shows the boyfriend selection scene. ShowView places each model at its stand, configures the
 * model camera, points it at the latest unlocked boyfriend or the first screen, starts idle
 * motions, and attaches tip bubbles to boyfriends whose work state is Incoming. Horizontal drags
 * move the background camera within limits set in OnEnable and move the model camera by a ratio,
 * repositioning bubbles and lighting edge arrows for bubbles off screen. Tapping a model whose
 * name carries an id sends a selection request and opens that boyfriend's personal view. Work
 * update notifications recheck the bubbles.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class UIBoyfriendSelectCtrlVertical : NetworkBehaviour
{
    public BoyFriendSceneCfg SceneCfg;

    [SerializeField, Range(1, 180)]
    private float cameraFov = 30;
    [SerializeField]
    private BoyFriendCtrlVertical logicCtrl;

    /// <summary>
    /// x is the minimum and y the maximum background camera x allowed while dragging.
    /// </summary>
    private Vector2 dragLimit;

    private Camera modelCamera;
    private Transform cameraTrans;
    private Transform bgCameraTrans;

    /// <summary>
    /// Model camera units moved per unit of background camera movement.
    /// </summary>
    private float convertRadio;
    [SerializeField]
    private Camera uiCamera;

    [SerializeField]
    private GameObject leftArrow;

    [SerializeField]
    private GameObject rightArrow;
    [SerializeField]
    private GameObject tmpTipsBubble;

    [SerializeField]
    private Transform modelPosPlane;

    /// <summary>
    /// Models whose bubble is shown. AddTipsInfo checks Contains, so none appear twice.
    /// </summary>
    public List<BoyFriendModel> TipsModels = new List<BoyFriendModel>();

    private BoyFriendNetworkDB netDatas;

    #region 对外接口

    /// <summary>
    /// The order matters. netDatas must be set before placement, camera parameters before
    /// _PlaceCamera, which needs cameraTrans, and bubbles are placed last so they project through
    /// the configured camera.
    /// </summary>
    public void ShowView()
    {
        HideExtraUi();
        netDatas = logicCtrl.NetDB;
        _PlaceBoyfriend();
        _SetCameraParams();
        _PlaceCamera();
        _PlayIdleMotion(true);
        gameObject.SetActive(true);
        _DetectTipsInfos();
    }
    #endregion

    #region 初始化

    private void _PlayIdleMotion(bool isPlay)
    {
        foreach (var model in logicCtrl.Models.Values)
        {
            if (isPlay)
            {
                model.MotionCtrl.PlayMotion();
            }
            else
            {
                model.MotionCtrl.StopPlay();
            }
        }
    }

    private void _PlaceBoyfriend()
    {
        BoyFriendModel curModel = null;
        foreach (var netData in netDatas.BoyFriendList)
        {
            curModel = logicCtrl.GetBoyfriendModel(netData.Id);
            if (curModel != null)
            {
                curModel.SetModelPosition(SceneCfg.GetStandData(netData.StandId));
            }
        }
    }

    private void _SetCameraParams()
    {
        modelCamera = BackgroundManager.ModelCamera;
        modelCamera.enabled = true;
        modelCamera.fieldOfView = cameraFov;
        // Adds layer 8 to whatever the camera already renders.
        modelCamera.cullingMask |= (1 << 8);
        cameraTrans = modelCamera.transform;
        bgCameraTrans = BackgroundManager.BackgroundCamera.transform;
        convertRadio = BackgroundManager.GetCameraMoveRatio(modelPosPlane);
    }

    private void _PlaceCamera()
    {
        if (!GlobalFunc.CheckField("UIBoyfriendSelectCtrlVertical._PlaceCamera", cameraTrans))
            return;

        // Starts from the default position, then moves only x to the latest unlocked boyfriend's
        // stand.
        cameraTrans.position = SceneCfg.CameraDefaultPos;
        var latestData = netDatas.LatestUnlockBoyfriend;
        if (latestData != null)
        {
            var standData = SceneCfg.GetStandData(latestData.StandId);
            if (standData != null)
            {
                var camPos = cameraTrans.localPosition;
                camPos.x = standData.Position.x;
                cameraTrans.localPosition = camPos;
            }
        }
        else
        {
            // With no unlocked boyfriend, the camera centres on screen 1.
            var curScreenData = SceneCfg.GetScreenData(1);
            if (curScreenData != null)
            {
                cameraTrans.localPosition = curScreenData.CenterPosition;
            }
        }
    }

    private void _DetectTipsInfos()
    {
        BoyFriendModel curModel = null;
        foreach (var vdo in logicCtrl.NetDB.BoyFriendList)
        {
            curModel = logicCtrl.GetBoyfriendModel(vdo.Id);
            // Incoming shows a bubble; every other state removes it.
            if (vdo.WorkInfo.WorkState == EBoyFriendWorkState.Incoming)
            {
                AddTipsInfo(curModel);
            }
            else
            {
                RemoveTipsInfo(curModel);
            }
        }
    }

    public void AddTipsInfo(BoyFriendModel model)
    {
        if (model != null && !TipsModels.Contains(model))
        {
            TipsModels.Add(model);
            model.ShowTipsBubble(tmpTipsBubble, this.transform);
            var result = model.MoveTipsBubble(modelCamera, uiCamera);
            // A projected x below 0 lights the left arrow and above 1 the right. Here arrows are
            // only switched on, never off.
            if (result.x < 0)
                leftArrow.SetActive(true);
            if (result.x > 1)
                rightArrow.SetActive(true);
        }
    }

    public void RemoveTipsInfo(BoyFriendModel model)
    {
        if (TipsModels.Contains(model))
        {
            TipsModels.Remove(model);
            model.HideTipsBubble();
            // Both arrows are cleared, then a zero drag recomputes them from the remaining bubbles
            // without moving the cameras.
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
            OnDrag(Vector2.zero);
        }
    }

    private void HideExtraUi()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
    }
    #endregion

    #region 按钮处理

    public void OnClickBack()
    {
        {
            // Reports leaving the boyfriend screen before returning to the hall.
            AllStatisticsReq req = new AllStatisticsReq();
            req.request = AllStatistics.ExitBoyFriend;
            NetworkLogic.SendProto(req, false);
        }

        SceneManager.Instance.ShowScene(GameScene.Hall);
    }

    private void _OnClickModel(Transform trans)
    {
        // A name such as "_BoyFriend_12" yields id 12. Non-numeric ids and ids of 0 or less are
        // ignored.
        if (trans.name.StartsWith("_BoyFriend_"))
        {
            string boyfriendIdTmp = trans.name.Replace("_BoyFriend_", string.Empty);
            int boyfriendId = 0;
            if (int.TryParse(boyfriendIdTmp, out boyfriendId) && boyfriendId > 0)
            {
                SelectBoyFriendReq msg = new SelectBoyFriendReq();
                msg.BoyfriendId = boyfriendId;
                NetworkLogic.SendProto(msg, false);
                logicCtrl.ShowPersonalView(boyfriendId);
            }
        }
    }

    // NGUI 拖拽接口
    public void OnDrag(Vector2 offset)
    {
        Vector3 bgCameraPos = bgCameraTrans.position;
        // Ignores drags that push further past a limit that has already been reached.
        if (offset.x < 0 && bgCameraPos.x <= dragLimit.x || offset.x > 0 && bgCameraPos.x >= dragLimit.y)
            return;
        // Uses unscaled delta time, so drag speed ignores Time.timeScale. The clamp stops the
        // camera exactly at a limit. For example, with a limit of 3, a position of 2.9 and a step
        // of 0.5, only 0.1 is moved.
        float dragOffset = offset.x * Time.unscaledDeltaTime;
        float maxOffset = (dragOffset > 0 ? dragLimit.y : dragLimit.x) - bgCameraPos.x;
        if (dragOffset > 0)
        {
            dragOffset = Mathf.Clamp(dragOffset, 0, maxOffset);
        }
        else
        {
            dragOffset = Mathf.Clamp(dragOffset, maxOffset, 0);
        }
        bgCameraTrans.Translate(dragOffset, 0, 0);

        cameraTrans.Translate(dragOffset * convertRadio, 0, 0);

        if (TipsModels.Count > 0)
        {
            bool hasLeftArrow = false;
            bool hasRightArrow = false;
            // Arrows are rebuilt from every bubble on each drag, so each one stays lit only while
            // some bubble is off that side.
            for (int i = TipsModels.Count - 1; i >= 0; i--)
            {
                var result = TipsModels[i].MoveTipsBubble(modelCamera, uiCamera);
                if (result.x < 0)
                    hasLeftArrow = true;
                else if (result.x > 1)
                    hasRightArrow = true;
            }

            leftArrow.SetActive(hasLeftArrow);
            rightArrow.SetActive(hasRightArrow);
        }
    }


    private void _OnWorkUpdateNtf(Protocol msgentry)
    {
        BoyFriendWorkUpdateNtf ntf = NetworkLogic.ParseProtocol<BoyFriendWorkUpdateNtf>(msgentry);
        if (ntf != null)
        {
            _DetectTipsInfos();
        }
    }

    #endregion

    #region MonoBehaviour functions

    private void Start()
    {
        AddNetworkHandler(ProtoID.CMD_BOYFRIEND_WORKUPDATE_NTF, _OnWorkUpdateNtf);
    }

    private void OnEnable()
    {
        // Clicks on models are routed to _OnClickModel only while enabled; OnDisable unregisters
        // the callback.
        RaycastInput.GetInstance(this.gameObject);
        RaycastInput.Enable(_OnClickModel);
        var uiRoot = BackgroundManager.UiRoot;
        // The limit is 4 times the UI root's width-to-height ratio. For 1080×1920, that gives 4 ×
        // 0.5625 = 2.25, a range of -2.25 to 2.25.
        float limitX = 4 * uiRoot.manualWidth / (float)uiRoot.manualHeight;
        dragLimit = new Vector2(-limitX, limitX);
        convertRadio = BackgroundManager.GetCameraMoveRatio(modelPosPlane);
    }

    private void OnDisable()
    {
        RaycastInput.Disable(_OnClickModel);
    }
    #endregion
}
