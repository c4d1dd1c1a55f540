/*
 * Lights the first count star sprites, darkens the rest, and then re-lays out the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowStarLevel : MonoBehaviour
{
	public UIGrid Grid;
	public List<UISprite> Stars = new List<UISprite>();
	
	public string LightName;
	public string DarkName;

	public void SetStar(int count)
	{
		// A count above the number of stars leaves every sprite unchanged; zero or a negative
		// count darkens all of them.
		if (count > Stars.Count)
		{
			return;
		}

		for(int i = 0; i < Stars.Count; ++i)
		{
			Stars[i].spriteName = i < count ? LightName : DarkName;
		}
		
		if (Grid)
		{
			Grid.Reposition();
		}
	}
}
