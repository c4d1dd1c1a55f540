/*
 * Runs a popup that offers two kinds of search: by style conditions and by name. LoadSearchView
 * loads the prefab and stores two caller-supplied handlers. OpenSearchView plays a scale tween and
 * shows one of the two panels. Style buttons are built the first time the style panel is shown and
 * are keyed by StyleType in styleCtrlDic. SelectSearchCond updates the condition list through the
 * static StyleSearchCond and keeps the button highlights in step with it. OnDoSearchClick passes
 * either the condition list or the typed name to its handler, closes the view, and records
 * prevSearchType so the next style display knows whether to keep the old conditions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SearchViewCtrl : MonoBehaviour
{
	/// <summary>
	/// Upper bound on curStyleSearch; StyleSearchCond drops the oldest entry once the list reaches
	/// this count.
	/// </summary>
	public const int StyleSearchCondNum = 2;	// 风格搜索条件前几个条件可以产生搜索结果

	/// <summary> NGUI Componets Begin </summary>
	[SerializeField] GameObject m_ScaleGo;
	[SerializeField] GameObject m_StyleSearchView;
	[SerializeField] GameObject m_NameSearchView;

	[SerializeField] UIToggle m_StyleToggle;
	[SerializeField] UIToggle m_NameToggle;
	[SerializeField] UIGrid m_LayoutGrid1;
	[SerializeField] UIGrid m_LayoutGrid2;

	[SerializeField] UIInput m_SearchName;
	[SerializeField] UI_StyleSearch m_StylePrefab;
	/// <summary> NGUI Componets End </summary>

	public Func<string, bool> NameSearchHandler;
	/// <summary>
	/// Receives the curStyleSearch list object itself, so a handler that changes the list also
	/// changes the view's selection state.
	/// </summary>
	public Action<List<StyleType>> StyleSearchHandler;

	/// <summary>
	/// Set by OnDoSearchClick and reset to None by ClearSearchResult; ShowStyleSearch clears the
	/// selected styles unless this is Style.
	/// </summary>
	private ESearchResult prevSearchType;

	public bool EnableStyleSearch = true; // 是否允许风格搜索，内部实现
	public bool isStyleSearch = true;
	private List<StyleType> curStyleSearch = new List<StyleType>(); // 当前的风格搜索条件
	/// <summary>
	/// Filled only by _AddTypeToGird, so an empty dictionary means the style buttons have not been
	/// built yet.
	/// </summary>
	private Dictionary<StyleType, UI_StyleSearch> styleCtrlDic = new Dictionary<StyleType, UI_StyleSearch>(12);

	public static string TemplateName = "Tmp_SearchView";
	/// <summary>
	/// Returns null when the prefab fails to load; the handlers are assigned only to a loaded
	/// controller.
	/// </summary>
	public static SearchViewCtrl LoadSearchView( Transform parentTrans, Func<string, bool> nameSearchHandler, Action<List<StyleType>> styleSearchHandler)
	{
		SearchViewCtrl newController = ResourceMgr.LoadAsset<SearchViewCtrl>(AssetManage.AssetType.Prefab, TemplateName);
		if(newController != null)
		{
			newController.NameSearchHandler = nameSearchHandler;
			newController.StyleSearchHandler = styleSearchHandler;
		}
		return newController;
	}

	void OnDestroy()
	{
		// Releases the prefab under the same TemplateName that LoadSearchView loaded it with.
		ResourceMgr.UnloadAsset(AssetManage.AssetType.Prefab, TemplateName);
	}

	/// <summary>
	/// Toggles type in curCond. When GetMutexType gives something other than Props, the first entry
	/// equal to that mutex type is replaced by type, and an existing entry equal to type is removed
	/// instead, which deselects it. Only the earlier of the two matches in list order is acted on.
	/// Example: [A, B] plus C with no conflict removes A at index 0, giving [B, C]; selecting B
	/// again then gives [C].
	/// </summary>
	public static void StyleSearchCond(StyleType type, List<StyleType> curCond)
	{
		if (!GlobalFunc.CheckField("StyleSearchCond", curCond, ItemDB.Instance))
			return;
		// A list longer than two entries is logged and left unchanged.
		if (curCond.Count > StyleSearchCondNum)
		{
			Logger.LogError("curCond.Count out of range [0, 2].");
			return;
		}

		StyleType mutexType = ItemDB.Instance.GetMutexType(type);
		if (mutexType != StyleType.Props)
		{
			for (int i = 0; i < curCond.Count; i++)
			{
				if (curCond[i] == mutexType)
				{
					curCond.RemoveAt(i);
					break;
				}
				else if (curCond[i] == type) // 已存搜索条件内
				{
					curCond.RemoveAt(i);
					return;
				}
			}
		}
   
		// A full list loses its oldest entry so that the newest choice always fits.
		if(curCond.Count == StyleSearchCondNum)
		{
			curCond.RemoveAt(0);
		}
		curCond.Add(type);
	}


	public void HideView()
	{
		m_StyleSearchView.SetActive(false);
		m_NameSearchView.SetActive(false);
	}

	public void OpenSearchView(bool isShowStyleSearch = true)
	{
		gameObject.SetActive(true);
		TweenControlTips.ShowTweenControl(m_ScaleGo);
		if(isShowStyleSearch)
		{
			ShowStyleSearch();
		}
		else
		{
			ShowNameSearch();
		}
	}

	public void OpenSearchView(BagCtrl bagController, bool isShowStyleSearch = true)
	{
		gameObject.SetActive(true);
		TweenControlTips.ShowTweenControl(m_ScaleGo);
		if(isShowStyleSearch)
		{
			ShowStyleSearch();
		}
		else
		{
			ShowNameSearch();
		}
	}

	public void ShowStyleSearch()
	{
		// With style search disabled, the method shows a tip, moves the toggle to name, and
		// returns without changing the panels.
		if (!EnableStyleSearch)
		{
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("CantStyleSearch"));
			m_NameToggle.value = true;
			return;
		}

		HideView();
		isStyleSearch = true;
		m_StyleSearchView.SetActive(true);
		// The first display builds the buttons; later displays keep the old conditions only when
		// the last search was a style search.
		if (styleCtrlDic.Count == 0)
		{
			_InitStyleSearchView();
		}
		else if (prevSearchType != ESearchResult.Style) // 部分搜索条件应该被清理
		{
			ClearCachedStyle();
		}

		m_StyleToggle.value = true;
	}

	private void ClearCachedStyle()
	{
		UI_StyleSearch tempCtrl = null;
		// Unhighlights every selected button before emptying the list, so no button stays lit for
		// a dropped condition.
		for (int i = curStyleSearch.Count - 1; i >= 0; i--)
		{
			if (styleCtrlDic.TryGetValue(curStyleSearch[i], out tempCtrl))
			{
				tempCtrl.SetSelectState(false);
			}
		}
		curStyleSearch.Clear();
	}

	private void _InitStyleSearchView()
	{
		// Splits the enum indexes into two rows, skipping index 0. With 12 values, 12/4*2 = 6, so
		// grid 1 gets 1–5 and grid 2 gets 6–11. With 13 values, integer division gives 6 again, so
		// splitVal is 7 and the rows are 1–6 and 7–12.
		int typeNum = Enum.GetValues(typeof(StyleType)).Length;
		int splitVal = typeNum - typeNum / 4 * 2;
		for (int i = 1; i < splitVal; i++)
		{
			_AddTypeToGird(m_LayoutGrid1, (StyleType)i);
		}
		m_LayoutGrid1.Reposition();

		for (int i = splitVal; i < typeNum; i++)
		{
			_AddTypeToGird(m_LayoutGrid2, (StyleType)i);
		}
		m_LayoutGrid2.Reposition();
	}

	private void _AddTypeToGird(UIGrid grid, StyleType type)
	{
		// A clone is added to the grid and registered only if CheckField accepts it; InitStyleType
		// gives it this view as owner.
		UI_StyleSearch inst = Instantiate(m_StylePrefab) as UI_StyleSearch;
		if (GlobalFunc.CheckField("UI_SearchView._AddTypeToGird", inst))
		{
			grid.AddChild(inst.transform);
			inst.InitStyleType(this, type);
			styleCtrlDic[type] = inst;
			GlobalFunc.ResetTransform(inst.transform);
		}
	}

	public void ShowNameSearch()
	{
		HideView();
		isStyleSearch = false;
		// The name box is emptied each time the name panel opens.
		m_SearchName.value = string.Empty;
		m_NameSearchView.SetActive(true);
		m_NameToggle.value = true;
	}

	/// <summary>
	/// 搜索方式选择
	/// </summary>
	/// <param name="newType"></param>
	public void SelectSearchCond(StyleType newType)
	{
		// Clears every highlight, changes the list, then highlights what remains, so a condition
		// removed by the mutex or the size limit loses its highlight.
		UI_StyleSearch tempCtrl = null;
		for (int i = curStyleSearch.Count - 1; i >= 0; i--)
		{
			if (styleCtrlDic.TryGetValue(curStyleSearch[i], out tempCtrl))
			{
				tempCtrl.SetSelectState(false);
			}
		}

		StyleSearchCond(newType, curStyleSearch);

		for (int i = curStyleSearch.Count - 1; i >= 0; i--)
		{
			if (styleCtrlDic.TryGetValue(curStyleSearch[i], out tempCtrl))
			{
				tempCtrl.SetSelectState(true);
			}
		}
	}

	/// <summary>
	/// 清除已经进行过的搜索条件
	/// </summary>
	public void ClearSearchResult()
	{
		// Resetting to None makes the next ShowStyleSearch clear as well, while ClearCachedStyle
		// clears the current selection now.
		prevSearchType = ESearchResult.None;
		ClearCachedStyle();
	}

	public void ResetParent(Transform parent)
	{
		transform.parent = parent;
		GlobalFunc.ResetTransform(transform);
	}

	/// <summary>
	/// NGUI
	/// </summary>
	public void OnDoSearchClick()
	{
		// No search runs if the GlobalNetworkDB check fails.
		if (!GlobalFunc.CheckField("UI_SearchView.OnDoSearchClick", GlobalNetworkDB.Instance))
			return;
		if (isStyleSearch)
		{
			if (StyleSearchHandler != null)
			{
				StyleSearchHandler(curStyleSearch);
			}
			else
			{
				Logger.LogWarning("There is no StyleSearchHandler.");
			}

			// A style search closes the view even when no handler is set.
			OnBlockClick();
			// 搜索完之后，部分搜索条件应该被清理
			prevSearchType = ESearchResult.Style;				
		}
		else
		{
			if (NameSearchHandler != null)
			{
				// A name search closes the view and records Name only when the handler returns
				// true; on false the view stays open and prevSearchType is unchanged. Without a
				// handler, an error is logged and Name is still recorded.
				if (NameSearchHandler(m_SearchName.value))
				{
					OnBlockClick();
				}
				else
				{
					return;
				}
			}
			else
			{
				Logger.LogError("There is no NameSearchHandler.");
			}
			prevSearchType = ESearchResult.Name;
		}
	}

	/// <summary>
	/// NGUI
	/// 点击搜索背景
	/// </summary>
	public void OnBlockClick()
	{
		// The panels are hidden and the object deactivated only after the hide tween completes.
		TweenControlTips.HideTweenControl(m_ScaleGo, ()=>
			{
				HideView();
				gameObject.SetActive(false);
			});
	}
}
