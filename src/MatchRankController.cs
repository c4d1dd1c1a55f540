/*
 * Drives the match leaderboard screen. Show resets the two sliding panels, fills the player's own
 * row and leads into building the total list. CreateRankItems reads the cached MatchRankNetData,
 * reuses pooled row objects from cacheItems, wires each row's click to OnRankItemClick, and then
 * selects the first row. Selecting a row highlights it, fills the theme, score and cloth panels,
 * and starts the ShowPlayer coroutine, which builds a preview model. tempPlayer holds the name of
 * the current preview model so RemoveTempPlayer can remove it from RoleManager before another is
 * built.
 */
using System.Collections;
using System.Collections.Generic;
using Protocols;
using RoleCreation;
using UnityEngine;


public class MatchRankController : NetworkBehaviour
{
	public UILabel Theme;
	public UILabel Score;
	public TweenPosition RankList;
	public TweenPosition DressingList;
	public MatchClothShowController ClothCtrl;
	public UIGrid RankListGrid;
	public Transform PlayerPosition;
	public MatchRankItemShow SelfRank;
	public BoxCollider BackCollider;
	public PlayerShowController ShowCtrl;
	public UIToggle TotalToggle;
	public UIToggle FriendToggle;
	public GameObject NoFriendTips;

	[SerializeField] private UIScrollBar scrollBar;

	private MatchRankNetData netData;
	private MatchRankItemShow selectItem;

	private string tempPlayer;
	private GameObject showPlayer;

	public string RankItemTempleateName = "Template_Rank";
	public string BackgroundName = "Match_BG_Matching";

	/// <summary>
	/// Pool of row objects kept across rebuilds; rows are only ever added here, never removed.
	/// </summary>
	private List<MatchRankItemShow> cacheItems = new List<MatchRankItemShow>();
	/// <summary>
	/// Records each loaded prefab name so OnDestroy can unload them all.
	/// </summary>
	private AssetNameCache assetCache = new AssetNameCache();


	private void OnDestroy()
	{
		assetCache.UnloadAll();
	}

	/// <summary>
	/// 页面显示
	/// </summary>
	/// <param name="data"></param>
	public void Show(EnterPkRsp data)
	{
		// Places the main player at (0, -10, 0) while the leaderboard and its preview model are
		// shown.
		GameMainController.Instance.MainPlayer.transform.position = new Vector3(0, -10, 0);

		// Cleared first, so the toggle normally reads false at the check below and is then turned
		// back on rather than building the list directly.
		TotalToggle.value = false;

		// Rewinds both tweens and snaps the panels to their start positions; disabling them keeps
		// them still until OnShowDressingClick plays them.
		RankList.ResetToBeginning();
		DressingList.ResetToBeginning();
		RankList.transform.localPosition = RankList.from;
		DressingList.transform.localPosition = DressingList.from;
		if (NoFriendTips)
		{
			NoFriendTips.SetActive(false);
		}
		RankList.enabled = false;
		DressingList.enabled = false;

		gameObject.SetActive(true);

		if (TotalToggle)
		{
			// OnTotalListClick returns early unless the toggle is on, so the direct call is made
			// only when it already reads true.
			if (TotalToggle.value)
			{
				OnTotalListClick();
			}
			else
			{
				TotalToggle.value = true;
			}
		}

		if (SelfRank != null)
		{
			SelfRank.Show(data);
		}

		BackgroundManager.SetBackground(BackgroundName);
		MatchController.Instance.SpecialBG.HideAll();
		MatchController.Instance.SpecialBG.ShowSlab(SlabType.Left);

		// Scrolls the list back to the top.
		scrollBar.value = 0;
	}

	/// <summary>
	/// show first save player
	/// </summary>
	private void ShowFirst()
	{
		// Does nothing on an empty grid; otherwise selecting the first row also loads its model
		// and cloths.
		if (RankListGrid.GetChildList().Count > 0)
		{
			OnRankItemClick(RankListGrid.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// show select player
	/// </summary>
	/// <param name="rankData"></param>
	private void ShowSelected(RankEx rankData)
	{
		if (Theme)
		{
			Theme.text = rankData.theme;
		}
		if (Score)
		{
			Score.text = rankData.grade.ToString();
		}

		StartCoroutine(ShowPlayer(rankData.name, rankData.equips));
	}

	/// <summary>
	/// Show the select player
	/// </summary>
	/// <param name="name"></param>
	/// <param name="cloths"></param>
	/// <returns></returns>
	private IEnumerator ShowPlayer(string name, List<int> cloths)
	{
		// The waiting indicator stays up across all frames of the role load and is hidden at the
		// end.
		LoadingManager.Instance.Show(LoadingType.Waiting, LoadingPos.General);

		RemoveTempPlayer();
		CharacterOrder order = new CharacterOrder();
		order.RoleType = RoleType.Assemble;
		order.RoleName = name;
		order.Sex = SexType.Female;
		order.actorType = CharacterType.Player;

		// Converts the equipped item ids into the order before the role is created.
		order.TranslateCloths(cloths);

		var loader = RoleManager.Instance.CreateRole(order);
		// Steps the loader by hand, yielding one frame per step until creation finishes.
		while (loader.MoveNext())
		{
			yield return null;
		}
		// A load of the same name already replaced the earlier model (RoleManager.AddRole);
		// removing by name here would destroy this one.
		if (tempPlayer != name)
		{
			RemoveTempPlayer();
		}
		showPlayer = loader.GetRole.Body;
		tempPlayer = name;

		Actor actor = loader.GetRole as Actor;
		// Keeps the actor's cloth dictionary in step with the ids that were just shown.
		actor.CurrentCloths = GlobalFunc.TranslateToDressDic(cloths);

		var mc = showPlayer.GetComponent<MotionController>();
		if (mc != null)
		{
			mc.Initialize(SceneManager.CurScene);
		}
		// Position and rotation are copied only when an anchor is assigned; otherwise the model
		// stays where it was created.
		if (PlayerPosition)
		{
			if (ShowCtrl != null)
			{
				ShowCtrl.TargetPlayer = showPlayer;
			}
			showPlayer.transform.position = PlayerPosition.position;
			showPlayer.transform.localRotation = PlayerPosition.localRotation;
		}

		LoadingManager.Instance.Hide(LoadingType.Waiting, true);
	}

	/// <summary>
	/// create the rank data
	/// </summary>
	/// <param name="isTotal"></param>
	public void CreateRankItems(bool isTotal)
	{
		netData = NetDataManager.GetNetDatas<MatchRankNetData>(NetDataType.Match);
		if (netData != null)
		{
			// Hides every pooled row first; Show reactivates each row that is used. Example: 10
			// rows cached and 3 friends means rows 0 to 2 are refilled and rows 3 to 9 stay
			// hidden.
			foreach (var item in cacheItems)
			{
				item.gameObject.SetActive(false);
			}
			var ranksData = isTotal ? netData.Ranks : netData.Friends;
			
			if (NoFriendTips)
			{
				NoFriendTips.SetActive(false);
				// The tip appears only for an empty friend list, never for the total list.
				NoFriendTips.SetActive(!isTotal && ranksData.Count == 0);
			}
			
			for (int i = 0; i < ranksData.Count; i++)
			{
				var rankData = ranksData[i];
				MatchRankItemShow show = null;
				// Rows are reused by index; a new prefab instance is loaded only when the list is
				// longer than the pool.
				if (i < cacheItems.Count)
				{
					show = cacheItems[i];
				}
				else
				{
					show = ResourceMgr.LoadAsset<MatchRankItemShow>(AssetManage.AssetType.Prefab, RankItemTempleateName);
					assetCache.Cache(AssetManage.AssetType.Prefab, RankItemTempleateName);
					if (show != null)
					{
						cacheItems.Add(show);
					}
					else
					{
						Logger.LogError("Load prefab failed the name is " + RankItemTempleateName);
					}
				}
				if (RankListGrid)
				{
					RankListGrid.AddChild(show.transform);
					show.transform.ResetTransform();
					show.Show(rankData);

					UIEventListener listener = show.GetComponent<UIEventListener>();
					if (listener == null)
					{
						listener = show.gameObject.AddComponent<UIEventListener>();
					}
					// Assigning rather than adding the handler means a rebuild never stacks a
					// second click callback on a reused row.
					listener.onClick = OnRankItemClick;
				}
			}
			RankList.gameObject.SetActive(true);
			if (RankListGrid)
			{
				// Lays out the rows after children were added or re-shown.
				RankListGrid.Reposition();
			}
			ShowFirst();
		}
		else
		{
			Logger.LogError("Match rank data is null .");
		}
	}


	/// <summary>
	/// click on the player rank
	/// </summary>
	/// <param name="go"></param>
	private void OnRankItemClick(GameObject go)
	{
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);

		MatchRankItemShow rankItem = go.GetComponent<MatchRankItemShow>();

		// The previous row loses its highlight even if the clicked object has no row component;
		// selectItem changes only when it has one.
		if (selectItem != null)
		{
			selectItem.ShowSelected(false);
		}
		if (rankItem != null)
		{
			rankItem.ShowSelected(true);

			// Rows without data are highlighted but leave the model and labels unchanged.
			if (rankItem.GetRankData != null)
			{
				ShowSelected(rankItem.GetRankData);
				if (ClothCtrl != null)
				{
					ClothCtrl.Show(rankItem.GetRankData.equips);
				}
			}
			
			selectItem = rankItem;
		}
	}

	/// <summary>
	/// Switch to the cloth show.
	/// </summary>
	public void OnShowDressingClick()
	{
		// Slides both panels to their end positions; OnScreenClick plays them back.
		RankList.PlayForward();
		DressingList.PlayForward();
		// The back collider is enabled only while the dressing panel is out.
		SetBackCollider(true);
	}

	/// <summary>
	/// Switch back to the rank list.
	/// </summary>
	public void OnScreenClick()
	{
		RankList.PlayReverse();
		DressingList.PlayReverse();
		SetBackCollider(false);
	}

	/// <summary>
	/// on change colllider
	/// </summary>
	/// <param name="enable"></param>
	private void SetBackCollider(bool enable)
	{
		if (BackCollider)
		{
			BackCollider.enabled = enable;
		}
	}

	/// <summary>
	/// remove the temp player
	/// </summary>
	public void RemoveTempPlayer()
	{
		// Clearing the name makes a second call do nothing until a new model is shown.
		if (!string.IsNullOrEmpty(tempPlayer))
		{
			RoleManager.Instance.RemoveRole(tempPlayer);
			tempPlayer = null;
		}
	}

	/// <summary>
	/// 好友列表
	/// </summary>
	public void OnFriendListClick()
	{
		if (FriendToggle)
		{
			// Returns while the toggle is off, so only the checked tab rebuilds; with no toggle
			// assigned it always rebuilds.
			if (!FriendToggle.value)
			{
				return;
			}
		}
		CreateRankItems(false);

		scrollBar.value = 0;
	}

	/// <summary>
	/// 全部玩家列表
	/// </summary>
	public void OnTotalListClick()
	{
		if (TotalToggle)
		{
			if (!TotalToggle.value)
			{
				return;
			}
		}
		CreateRankItems(true);

		scrollBar.value = 0;
	}

}
