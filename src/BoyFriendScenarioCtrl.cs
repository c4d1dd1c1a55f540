/*
 * Runs scenario playback for boyfriend dates on top of a scenario UI generated from a prefab. The
 * constructor builds that UI, hides its control buttons, turns on date mode and unpauses it.
 * StartScenarioPlay then loads a CSV's text and starts InitPart, after which PlayPart and the part
 * and passage handlers given to SetHandler drive playback. Reward display runs as a coroutine on
 * CoroutineHolder.
 */
using System.Collections;
using Protocols;

/// <summary>
/// 男友剧情管理类
/// </summary>
public class BoyFriendScenarioCtrl
{
    public UIFavorTipsCtrlVertical FavorTipsCtrl;
    //unity MonoBehaviour, 仅用作StartCoroutine
    public UnityEngine.MonoBehaviour CoroutineHolder;
    private ScenarioController scenarioCtrl;

    public BoyFriendScenarioCtrl(ScenarioController scenarioPrefab, UnityEngine.MonoBehaviour coroutineHolder, UIFavorTipsCtrlVertical favorTipsCtrl = null)
    {
        FavorTipsCtrl = favorTipsCtrl;
        CoroutineHolder = coroutineHolder;

        // PlayPart and SetHandler use scenarioCtrl without checks, so they depend on this call
        // having produced a controller.
        scenarioCtrl = ScenarioUtils.GenScenarioUI(scenarioPrefab);
        if (GlobalFunc.CheckField("BoyFriendScenarioCtrl", scenarioCtrl))
        {
            UI_ScenarioController uiCtrl = scenarioCtrl.GetComponent<UI_ScenarioController>();
            if (uiCtrl != null)
            {
                uiCtrl.HideCtrlBtns();
            }
            scenarioCtrl.gameObject.SetActive(true);
            scenarioCtrl.IsDateMode = true;
            scenarioCtrl.ScenarioPause(false);
        }
    }

    public ScenarioController ScenarioCtrl { get { return scenarioCtrl; } }


    public void StartScenarioPlay(string csvPath, System.Action initFinishedHandler = null,int partId=0)
    {
        if (!GlobalFunc.CheckField("BoyFriendScenarioCtrl.StartScenarioPlay", scenarioCtrl, csvPath))
        {
            return;
        }

        // Missing or empty content shows an error tip with the path and stops before the
        // controller is changed.
        string content = ScenarioUtils.GetFileContent(csvPath);
        if (string.IsNullOrEmpty(content))
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, string.Format(GameConstDB.Instance.GetConstByKey("CantfindCsvFile"), string.Empty, csvPath));
            return;
        }
        
        scenarioCtrl.UpdateScenarioContent(content);
        // Playback starts at the given part and always at passage 0. initFinishedHandler is handed
        // to the controller as InitPartFinished.
        scenarioCtrl.PartId = partId;
        scenarioCtrl.PassageId = 0;
        scenarioCtrl.InitPartFinished = initFinishedHandler;
        
        CoroutineHolder.StartCoroutine(scenarioCtrl.InitPart());

        scenarioCtrl.gameObject.SetActive(true);
    }

    public void PlayPart(int partId)
    {
        scenarioCtrl.gameObject.SetActive(true);

        scenarioCtrl.StartPart(partId);
    }

    public void SetHandler(System.Func<int, bool> partFinishHandler, System.Func<int, bool> passageFinishHandler)
    {
        scenarioCtrl.PartFinished = partFinishHandler;
        scenarioCtrl.PassageFinished = passageFinishHandler;
    }

    //产生剧情奖励， 先动态创建出剧情需要的脚本
    public void ShowScenarioAward(System.Collections.Generic.List<Protocols.RewardItem> rewards, int favorDegree, UnityEngine.GameObject eventBlock)
    {
        if (!GlobalFunc.CheckField("BoyFriendScenarioCtrl.ShowScenarioAward", CoroutineHolder))
        {
            return;
        }
        CoroutineHolder.StartCoroutine(_ShowAward(rewards, favorDegree, eventBlock));
    }

    IEnumerator _ShowAward(System.Collections.Generic.List<Protocols.RewardItem> rewards, int favorDegree, UnityEngine.GameObject eventBlock)
    {
        // Order: a one-second pause, then the favor tips, then the reward dialog, then the event
        // block.
        yield return new UnityEngine.WaitForSeconds(1);
        
        if (FavorTipsCtrl != null)
        {
            // A zero favor change shows no tip, but the wait for TipsShowTime still happens
            // whenever FavorTipsCtrl is set.
            if (favorDegree != 0)
            {
                FavorTipsCtrl.ShowTips(favorDegree);
            }
            yield return new UnityEngine.WaitForSeconds(FavorTipsCtrl.TipsShowTime);
        }

        //展示奖励
        if (rewards != null  && rewards.Count > 0)
        {
            // The coroutine yields every frame until the reward dialog's close callback clears the
            // flag, so the event block appears only after the rewards are dismissed.
            bool blockCoroutine = true;
            AwardItemController.Show(rewards, () => { blockCoroutine = false; }, true, OtomeUIConstDB.AwardTitleType.Items);
            while (blockCoroutine) { yield return null; }
        }

        //显示事件阻挡区域
        if (eventBlock != null)
        {
            eventBlock.SetActive(true);
        }
    }

    public void HideScenario()
    {
        // Hiding clears the previous scene and deactivates the UI so it can be shown again,
        // whereas DestroyScenario only clears its game objects.
        if (scenarioCtrl != null)
        {
            scenarioCtrl.ClearPrevScene();
            scenarioCtrl.gameObject.SetActive(false);
        }
    }

    public void DestroyScenario()
    {
        if (scenarioCtrl != null)
        {
            scenarioCtrl.ClearGameObjects();
        }
    }
}
