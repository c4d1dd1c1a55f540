/*
 * A share entry button that hides itself when the share module is shielded, shows the share
 * controller's reward icon and amount, and opens its module view when clicked. The controller is
 * looked up in Awake only when the module isn't shielded, and the button registers with it while
 * enabled and unregisters when disabled.
 */
using UnityEngine;
using Protocols;

namespace Library.Share
{
	public class ShareButton : MonoBehaviour
	{
		[SerializeField] private ShareModuleView moduleView;
		[SerializeField] private GameObject award;
		[SerializeField] private UISprite awardSprite;
		[SerializeField] private UILabel awardLabel;

		private ShareCtrl ctrl;

		public void Show(bool isShow)
		{
			// The shield check wins over the caller, so a shielded module stays hidden even when
			// isShow is true.
			isShow &= !SystemShield.CheckMoudleIsShield(GameMoudle.Share);
			gameObject.SetActive(isShow);
		}

		public void SetAwardState(bool isShow)
		{
			if (null == award)
			{
				return;
			}

			RewardItem reward = ctrl.Award;
			isShow &= (null != reward);
			if (isShow)
			{
				awardSprite.SetSpriteName(UiInfoDB.Instance.GetTokenIcon(reward.type));
				// The shown amount is value times count; a reward with value 10 and count 3 shows
				// "30".
				awardLabel.SetText((reward.value * reward.count).ToString());
			}
			award.SetActive(isShow);
		}

		public void OnClick()
		{
			if (null != ctrl)
			{
				ctrl.ShowView(moduleView);
			}
		}

		void Awake()
		{
			// SetMoudleEntrance returns true when shielded; ctrl then stays null and OnClick,
			// OnEnable and OnDisable skip the controller calls.
			if (!SetMoudleEntrance(gameObject, GameMoudle.Share))
			{
				ctrl = CtrlLocator.Share;
			}
		}

		private bool SetMoudleEntrance(GameObject go, GameMoudle moudle)
		{
			bool shield = SystemShield.CheckMoudleIsShield(moudle);
			if (null != go)
			{
				go.SetActive(!shield);
			}

			return shield;
		}

		void OnEnable()
		{
			if (null != ctrl)
			{
				ctrl.Register(this);
			}
			// The award is refreshed every time the button is enabled.
			SetAwardState(true);
		}

		void OnDisable()
		{
			if (null != ctrl)
			{
				ctrl.Unregister(this);
			}
		}
	}
}
