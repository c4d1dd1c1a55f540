/*
 * Shows an item detail popup and serves as the base class for the backpack variant. Awake caches a
 * UISprite for each child of the star grid. ShowDetailInfo fills in name, icon, both styles when
 * assigned, tips and star level, then shows the popup through TweenControlTips and keeps the
 * returned controller. OnBlockClick hides through that controller, and ScaleCallback deactivates
 * the object when the hide tween completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ItemDetail : MonoBehaviour
{
    [SerializeField]
	private UILabel m_ItemNameLabel;
	[SerializeField]
	private UISprite m_ItemIconSprite;
    [SerializeField]
    protected UI_StyleShow style1;
    [SerializeField]
    protected UI_StyleShow style2;
	[SerializeField]
	private UILabel m_ItemDetailLabel;
	[SerializeField]
    private UIGrid m_StarLevelGrid;
    [SerializeField]
    private TweenScale m_TweenScale;
	[SerializeField]
	private string m_StarSpriteName;
	[SerializeField]
	private string m_StarBgSpriteName;

	private UISprite[] m_StarSprites;
	private TweenControlTips m_TweenControl;

	/// <summary>
	/// NGUI
	/// </summary>
	/// <param name="item"></param>
	public virtual void ShowDetailInfo(ItemData item)
	{
		if (item != null)
		{
			m_ItemNameLabel.text = item.name;
			m_ItemIconSprite.atlas = item.atlas;
			m_ItemIconSprite.spriteName = item.icoName;
            // The style rows are filled only when both are assigned.
            if(style1!=null&&style2!=null)
            {
                style1.Show(item.firstStyle);
                style2.Show(item.secondStyle);
            }
            // 装备说明
			m_ItemDetailLabel.text = item.tips;
			// 装备星级
			if (m_StarSprites == null)
			{
				initStarSprite();
			}
			SetStarLevel(item.level, m_StarSprites);
			// 显示装备详细信息界面
			m_TweenControl = TweenControlTips.ShowTweenControl(gameObject);
		}
		else
		{
			Logger.LogError("Method ShowDetailInfo's parameter 'item' is null in UI_ItemDetail.");
		}
	}

	private void SetStarLevel(int level ,UISprite[] starSprites)
	{
		// The level is clamped to 0–5 and applies only when there are at least that many sprites.
		// Example: level 3 with five sprites gives three filled stars and two background ones;
		// level 7 is treated as 5.
		level = Mathf.Clamp(level, 0, 5);
		if (starSprites != null && starSprites.Length >= level)
		{
			for (int i = 0; i < starSprites.Length; i++)
			{
				if (starSprites[i] != null)
				{
					if (i < level)
						starSprites[i].spriteName = m_StarSpriteName;
					else
						starSprites[i].spriteName = m_StarBgSpriteName;
				}
			}
		}
    }

    /// <summary>
    /// NGUI
    /// </summary>
    public void OnBlockClick()
    {
        // Before the first ShowDetailInfo there is no controller, and the click does nothing.
        if(m_TweenControl != null)
		{
            m_TweenControl.HideTweenControl(ScaleCallback); 
		}
    }

	public void ScaleCallback()
	{
		gameObject.SetActive(false);
	}

	void Awake()
	{
		initStarSprite();
	}

	private void initStarSprite()
	{
		List<Transform> list = new List<Transform>();
		// Children are read in grid order; a child without a UISprite leaves a null slot that
		// SetStarLevel skips.
		for (int i = 0; i < m_StarLevelGrid.transform.childCount; i++)
		{
			list.Add(m_StarLevelGrid.transform.GetChild(i).transform);
		}

		if (list != null)
		{
			m_StarSprites = new UISprite[list.Count];	// 做个保存 免得每次都要GetComponent<UISprite>
			UISprite sprite = null;
			for (int i = 0; i < list.Count; i++)
			{
				sprite = list[i].GetComponent<UISprite>();
				m_StarSprites[i] = sprite;
			}
		}
	}
}
