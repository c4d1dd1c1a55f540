/*
 * Shows an on or off state by swapping this object's sprite and its button's normal sprite, plus
 * an optional background sprite. Awake fetches both components, so it must run before SetState.
 */
using UnityEngine;

public class UISwitch : MonoBehaviour
{
    public string OpenIconName;

    public string CloseIconName;
    public string BackgroundOpenIconName;
    public string BackgrunndCloseIconName;

    private UISprite uiSprite;

    private UIButton uiButton;

    public UISprite backgrundUiSprite;

	public void SetState(bool isOpen)
	{
		if(isOpen)
		{
            uiSprite.spriteName = OpenIconName;
            // Also setting the button's normalSprite keeps the button's own hover and press sprite
            // swaps from restoring the old icon.
            uiButton.normalSprite = OpenIconName;
		}
		else
		{
            uiSprite.spriteName = CloseIconName;
            uiButton.normalSprite = CloseIconName;
        }

        if (backgrundUiSprite != null)
        {
            if (isOpen)
            {
                backgrundUiSprite.spriteName = BackgroundOpenIconName;
            }
            else
            {
                backgrundUiSprite.spriteName = BackgrunndCloseIconName;
            }
        }
	}

    void Awake()
    {
        uiSprite = GetComponent<UISprite>();
        uiButton = GetComponent<UIButton>();
        
    }
}
