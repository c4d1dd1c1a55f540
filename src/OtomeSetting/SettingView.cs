/*
 * Drives the settings panel's visuals: showing and hiding it through TweenControlTips, switching
 * between the settings content and the redemption code view, and drawing each on/off switch. The
 * settings content and the redemption view replace each other, and each one is shown only from the
 * callback that runs when the other's hide tween finishes.
 */
using UnityEngine;
using System;

namespace OtomeSetting
{
    public class SettingView : MonoBehaviour
    {
        public SettingStruct MusicBgInfo;
        public SettingStruct MusicSoundInfo;
        public SettingStruct OutlineInfo;
        public RedemptionCodeView redemptionCodeView;
        public GameObject SettingGameObject;
        public UIButton ChangeAccout;

        /// <summary>
        /// 打开礼包兑换界面
        /// </summary>
        public void OpenRedemptionView()
        {
            // The redemption view is shown only after the settings content finishes hiding, so the
            // two never tween at the same time.
            TweenControlTips.HideTweenControl(SettingGameObject, delegate()
            {
                TweenControlTips.ShowTweenControl(redemptionCodeView.gameObject);
            });
        }

        /// <summary>
        /// 关闭礼包兑换界面
        /// </summary>
        public void HideRedemptionView()
        {
            TweenControlTips.HideTweenControl(redemptionCodeView.gameObject, delegate()
            {
                // Input is cleared once the view is already hidden, so the next open starts empty.
                redemptionCodeView.ResetInput();
                TweenControlTips.ShowTweenControl(SettingGameObject);
            });
        }

        public void ShowSetting()
        {
            gameObject.SetActive(true);
            TweenControlTips.ShowTweenControl(SettingGameObject);
            SetChangeAccountState();
        }

        public void HideSetting(Action endAction)
        {
            TweenControlTips.HideTweenControl(SettingGameObject, delegate()
            {
                // The caller's callback runs before this view deactivates itself.
                GlobalFunc.InvokeCallback(endAction);
                gameObject.SetActive(false);
            });
        }

        public void SetSettingInfo(SettingStruct settingInfo, bool state)
        {
            // For example, state true plays the slide forward and picks the sprites on-di and on,
            // while false plays it backward and picks off-di and off.
            settingInfo.SwitchAnim.Play(state);
            settingInfo.SwitchBgSprite.spriteName = state ? "on-di" : "off-di";
            settingInfo.SwitchBtnSprite.spriteName = state ? "on" : "off";
        }

        private void SetChangeAccountState()
        {
            // Unity's bool check skips this when no button is assigned or it was destroyed; the
            // button is hidden first, and GameMainController then sets its state.
            if (ChangeAccout)
            {
                ChangeAccout.gameObject.SetActive(false);
                GameMainController.Instance.SetChangeLoginBtnState(ChangeAccout);
            }
        }
    }

    [Serializable]
    public class SettingStruct
    {
        public UILabel SwitchLabel;
        public UISprite SwitchBgSprite;
        public UISprite SwitchBtnSprite;
        public TweenPosition SwitchAnim;
    }
}
