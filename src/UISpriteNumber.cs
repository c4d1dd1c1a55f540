/*
 * Displays a string as a row of digit sprites laid out by a UIGrid. Each character gets one
 * sprite, named spriteNamePrefix followed by that character. Sprites are pooled in cachedObjects:
 * each call hides them all, reuses them in order, creates new ones only when the string is longer
 * than the pool, and then repositions the grid.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 使用数字的数字控件
/// 只支持Num且Num均为Sprite
/// </summary>
public class UISpriteNumber : MonoBehaviour
{
	[SerializeField]
	private UISprite digitPrefab = null;
	[SerializeField]
	private UIGrid layoutGrid = null;
	[SerializeField]
	private string spriteNamePrefix = null;
	[SerializeField]
	private bool isPixelPerfect = false;	
	List<UISprite> cachedObjects = new List<UISprite>();

	private void HideCached()
	{
		for(int i=0, imax = cachedObjects.Count ; i < imax; ++i)
		{
			cachedObjects[i].gameObject.SetActive(false);
		}
	}

	public void ShowNumber(string num)
	{		
		if(layoutGrid == null || digitPrefab == null)
		{
			Logger.LogWarning("layoutGrid or digitPrefab is null for method ShowNumber.");
			return;
		}
		
		HideCached();
		
		UISprite target = null;
		int i = 0;
		// Example: prefix "num_" and "305" give num_3, num_0 and num_5. A later, shorter string
		// leaves the extra pooled sprites hidden, and an empty string hides them all.
		foreach (char number in num)
		{
			if(i < cachedObjects.Count)
			{                
                target = cachedObjects[i];
            }
			else
			{
                target = Instantiate(digitPrefab) as UISprite;
                if (null != target)
                {
					cachedObjects.Add(target);
                    layoutGrid.AddChild(target.transform);
					GlobalFunc.ResetTransform(target.transform);
                }
            }
			
			if(target != null)
			{
                target.spriteName = this.spriteNamePrefix + number;
				if (isPixelPerfect)
				{
					target.MakePixelPerfect();
				}
                target.gameObject.SetActive(true);
            }
			else
			{
                Logger.LogWarning("digitPrefab can't instantiate as UISprite");
            }
            // The index advances even when instantiation fails, so the next character tries the
            // pool at its own index.
            ++i;			
        }
		layoutGrid.Reposition();
    }
}
