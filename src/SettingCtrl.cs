/*
 * Handles the settings panel's button callbacks and forwards display work to SettingView. Each
 * toggle flips its flag in GameMainConfig, redraws the matching switch and sends an
 * AllStatisticsReq naming the new state. ShowSettingPanel keeps a callback that the close button
 * later passes to HideSetting, while the quit button hides the panel with its own callback, which
 * asks for confirmation before quitting.
 */
using UnityEngine;
using System;
using Protocols;
using OtomeSetting;

public class SettingCtrl : MonoBehaviour {
    public SettingView settingView;
    public GameObject GiftExchangeButton;
    private Action action;

    public void Start()
    {
        // All three switches are drawn from the stored config when the panel starts, so they match
        // the saved state before any click.
        settingView.SetSettingInfo(settingView.MusicBgInfo, GameMainConfig.Instance.MusicBgState);
        settingView.SetSettingInfo(settingView.MusicSoundInfo, GameMainConfig.Instance.MusicSoundState);
        settingView.SetSettingInfo(settingView.OutlineInfo, GameMainConfig.Instance.EnableOutline);
        // SystemShield is given the gift exchange button to set up against the GiftExchange
        // module.
        SystemShield.SetMoudleEntrance(GiftExchangeButton, GameMoudle.GiftExchange);
    }

    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public void OnMusicBgClik(){
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        GameMainConfig.Instance.MusicBgState = !GameMainConfig.Instance.MusicBgState;
        settingView.SetSettingInfo(settingView.MusicBgInfo, GameMainConfig.Instance.MusicBgState);
        AllStatisticsReq req = new AllStatisticsReq();
        // The statistic reports the state after the flip, for example music turned off sends
        // CloseBackgroundMusic.
        req.request = !GameMainConfig.Instance.MusicBgState ? AllStatistics.CloseBackgroundMusic : AllStatistics.OpenBackgroundMusic;
        NetworkLogic.SendProto(req, false);
    }
    
    /// <summary>
    /// 音效开关
    /// </summary>
    public void OnMusicSoundClick(){
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        GameMainConfig.Instance.MusicSoundState = !GameMainConfig.Instance.MusicSoundState;
        settingView.SetSettingInfo(settingView.MusicSoundInfo, GameMainConfig.Instance.MusicSoundState);
        AllStatisticsReq req = new AllStatisticsReq();
        req.request = !GameMainConfig.Instance.MusicSoundState ? AllStatistics.CloseGameSoundEffect : AllStatistics.OpenGameSoundEffect;
        NetworkLogic.SendProto(req, false);
    }
    
    /// <summary>
    /// 描边开关
    /// </summary>
    public void OnOutlineClick(){
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        GameMainConfig.Instance.EnableOutline = !GameMainConfig.Instance.EnableOutline;
        settingView.SetSettingInfo(settingView.OutlineInfo, GameMainConfig.Instance.EnableOutline);
        AllStatisticsReq req = new AllStatisticsReq();
        // For example, enabling outline sends OpenRoleStroke and disabling it sends
        // CloseRoleStroke.
        req.request = !GameMainConfig.Instance.EnableOutline ? AllStatistics.CloseRoleStroke : AllStatistics.OpenRoleStroke;
        NetworkLogic.SendProto(req, false);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void OnQuitGameClick()
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // Hiding runs first, and the confirm dialog can appear only once the hide tween finishes.
        settingView.HideSetting(delegate()
        {
            // The dialog is shown only when this Android static call returns false; when it
            // returns true, nothing more happens here.
            if (false == PAndroidInterface.CallStaticMethod<bool>("com.ixlefen.common.inface.SDKManager", "hasThirdExit", new object[0]))
            {
                TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("ConfirmQuitGame"), 
                    delegate() { 
                        // Quit is requested before the ExitGame statistic is built and sent in the
                        // same callback; the No choice passes a null action.
                        Application.Quit(); 
                        AllStatisticsReq req = new AllStatisticsReq();
                        req.request = AllStatistics.ExitGame;
                        NetworkLogic.SendProto(req, false);
                    }, (Action)null, true);
            }
        });
    }
    
    /// <summary>
    /// 点击了礼包兑换
    /// </summary>
    public void OnExchangeBtnClick() {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        settingView.OpenRedemptionView();
    }

    public void ShowSettingPanel(Action action)
    {
        // The callback is kept until OnHideClick hands it to HideSetting, so it runs after the
        // close tween; a later call replaces it.
        this.action = action;
        settingView.ShowSetting();
    }

    public void OnHideExchangeClick() {
        settingView.HideRedemptionView();
    }

    public void OnHideClick()
    {
        settingView.HideSetting (action);
    }
}
