/*
 * Shows a favor change for one boyfriend. The first argument is the boyfriend id used for the
 * portrait, and the second is the signed change, shown as a plus or minus number. The tip closes
 * after m_TipsShowTime or on a mask click, and closing runs the one-shot callback. Update keeps
 * the shown sign's particle effect moving while timeScale is zero.
 */
using UnityEngine;

public class UI_IntimacyTipsController : UI_SystemTipsController 
{
	#region Members

	// 男友图片
	[SerializeField]
	private UITexture m_PortraitTex;

	// 增加数值时显示的 Sprite
	[SerializeField]
	private GameObject m_PlusGO;

	// 减少数值时显示的 Sprite
	[SerializeField]
	private GameObject m_MinusGO;
	
	// 数字显示控制
	[SerializeField]
	private UI_SpriteNumberController m_NumberCtrl;
	
	// 绑定数字容器
	[SerializeField]
	private UIGrid m_LayoutGrid;

	// 颜色1的数字前缀
	[SerializeField]
	private UISprite m_NormalDigitPrefab;
	// 颜色1的数字前缀
	[SerializeField]
	private string m_NormalPrefix;

	// 颜色2的数字前缀
	[SerializeField]
	private UISprite m_GrayDigitPrefab;
	// 颜色2的数字前缀
	[SerializeField]
	private string m_GrayPrefix;

	// 系统提示停留时间
	public float m_TipsShowTime = 3f;

	// 用于控制伴随好感值变化的Timer
	private Timer.TimerHandler m_TimerHandler;
	
	// 粒子特效
	private ParticleSystem m_ParticleSys;
	
	private BoyFriendInfoDB staticData;

	#endregion
	
	#region Func
	
	/// <summary>
	/// 逐条显示伴随好感度变化提示
	/// </summary>
	public override void ShowTips(params object[] args) 
	{
		int id = GlobalFunc.ArgsParse<int>(0, args);
		staticData = DatabaseMgr.GetGameDB<BoyFriendInfoDB>(false);
		// When the database is missing, the portrait is left as it was. An unknown id hides it.
		if (staticData != null) 
		{
			var info = staticData.GetBoyFriendInfoById(id);
			if (info != null) 
			{
				m_PortraitTex.mainTexture = ResourceMgr.LoadAsset<Texture>(AssetManage.AssetType.Texture, info.PortraitName);
				m_PortraitTex.enabled = true;
				m_PortraitTex.MakePixelPerfect();
			}
			else 
			{
				m_PortraitTex.enabled = false;
			}
		}
		else 
		{
			Logger.LogError("BoyFriendInfoDB.Instance is null");
		}

		int num = GlobalFunc.ArgsParse<int>(1, args);
		gameObject.SetActive(true);
		
		if (num > 0) 
		{
			m_MinusGO.SetActive(false);
			m_PlusGO.SetActive(true);
			
			// The particle system is taken from the sign being shown, so Update advances only that
			// effect.
			m_ParticleSys = m_PlusGO.GetComponentInChildren<ParticleSystem>();
			m_NumberCtrl.ShowNumber(num, true, m_LayoutGrid, m_NormalDigitPrefab, m_NormalPrefix);
		} 
		else if (num < 0) 
		{
			m_PlusGO.SetActive(false);
			m_MinusGO.SetActive(true);

			m_ParticleSys = m_MinusGO.GetComponentInChildren<ParticleSystem>();
			m_NumberCtrl.ShowNumber(Mathf.Abs(num), true, m_LayoutGrid, m_GrayDigitPrefab, m_GrayPrefix);
		} 
		else 
		{
			Logger.LogError("IntimacyTip get change number 0.");
		}
		
		m_TimerHandler = Timer.RegSchedule(m_TipsShowTime, CloseTips, true);
	}
	
	/// <summary>
	/// 关闭系统提示
	/// </summary>
	public override void CloseTips() 
	{
		if (m_TimerHandler != null) 
		{
			m_TimerHandler.RemoveTimer();
		}
		
		if (this != null) 
		{
			gameObject.SetActive(false);
			// Clearing the reference stops Update from simulating after the tip closes.
			m_ParticleSys = null;
		}
		
		DoCallback();
	}

	/// <summary>
	/// 点击遮罩
	/// </summary>
	public void OnClickBlock() 
	{
		CloseTips();
	}

	/// <summary>
	/// 使得粒子特效可以在静帧下播放
	/// </summary>
	void Update() 
	{
		if (Time.timeScale == 0) 
		{
			if (m_ParticleSys != null && m_ParticleSys.gameObject.activeInHierarchy) 
			{
				// Simulate with the unscaled frame time advances the effect and its children
				// without restarting it, so it animates while timeScale stays at zero.
				m_ParticleSys.Simulate(Time.unscaledDeltaTime, true, false);
			}
		}
	}
	
	#endregion
}
