/*
 * Switches the decorative background pieces. ShowSlab turns all three slabs off and then turns on
 * the ones for the given type: Left alone, Double for left and right, Center alone, or none for
 * Hide. HideAll also hides the player backdrop.
 */
using UnityEngine;

public class MatchSpecialBG : MonoBehaviour
{
	public GameObject PlayerBG;
	public GameObject LeftSlab;
	public GameObject RightSlab;
	public GameObject CenterSlab;
	
	
	public void HideAll()
	{
		ShowPlayerBG(false);
		ShowSlab(SlabType.Hide);
	}

	public void ShowPlayerBG(bool isShow)
	{
		if (PlayerBG)
		{
			PlayerBG.SetActive(isShow);
		}
	}

	public void ShowSlab(SlabType type)
	{
		// Does nothing unless all three slabs are assigned.
		if (LeftSlab && RightSlab && CenterSlab)
		{
			LeftSlab.SetActive(false);
			RightSlab.SetActive(false);
			CenterSlab.SetActive(false);

			switch (type)
			{
				case SlabType.Hide:
					break;
				case SlabType.Left:
					LeftSlab.SetActive(true);
					break;
				case SlabType.Double:
					LeftSlab.SetActive(true);
					RightSlab.SetActive(true);
					break;
				case SlabType.Center:
					CenterSlab.SetActive(true);
					break;
			}
		}
	}
}
