/*
 * Shows one style's score in two forms. Show derives the wing, icon and background sprite names
 * from the style's enum name, plays a sound and animates the number; SmallShow fills a compact
 * label version. Each returns without effect unless all of its widgets are assigned.
 */
using Protocols;
using UnityEngine;


public class MatchStyleScoreShow : MonoBehaviour
{
	public UI_SpriteNumberController Score;
	public UISprite Left;
	public UISprite Right;
	public UISprite Style;
	public UISprite Background;

	public UILabel Name;
	public UILabel LabelScore;
	
	public float Delay = 1.5f;

	public void Show(int score, EItemNomarlStyle style)
	{
		if (Left && Right && Style && Score && Background)
		{
			// Sprite names are built from the enum name: a style named X uses "X_wing" for both
			// wings and "X_bg" for the background.
			Left.spriteName = Right.spriteName = string.Format("{0}_wing", style);
			Style.spriteName = style.ToString();
			Background.spriteName = string.Format("{0}_bg", style);

			gameObject.SetActive(true);

			AudioController.Instance.PlayTriggerSound(TriggerSound.Trigger21);

			Score.ShowNumber(score);
		}
	}

	public void SmallShow(int score, EItemNomarlStyle style)
	{
		if (LabelScore && Background && Name)
		{
			Name.text = GlobalFunc.GetChineseStyle(style);
			// The compact form uses the "_sbg" background and a plain text score.
			Background.spriteName = string.Format("{0}_sbg", style);
			LabelScore.text = score.ToString();
			gameObject.SetActive(true);
		}
	}
}
