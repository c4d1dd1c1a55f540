/*
 * A memory-style card that starts face down. It forwards clicks to ChessGameController, which
 * decides when to call ShowFront or ShowBack. Each face change sets both the sprite and, when
 * present, the OtomeButton normal sprite, so the button shows the same face.
 */
using UnityEngine;

public class UI_ChessCardItem : MonoBehaviour 
{
    public UISprite sprite;
    public ChessCard data;

    private ChessGameController controller;

    /// <summary>
    /// The controller is stored last, and OnClickCard and ShowBack need it, so InitUI must run
    /// before either is used.
    /// </summary>
    public void InitUI(ChessCard data, ChessGameController controller)
    {
 	    gameObject.SetActive (true);
        sprite.spriteName = data.ResName;
        
        this.data = data;

        //show back first
        sprite.spriteName = controller.BackSpriteName;
        if (GetComponent<OtomeButton>() != null)
        {
            GetComponent<OtomeButton>().normalSprite = controller.BackSpriteName;
        }
        this.controller = controller;
    }

    public void OnClickCard()
    {
        controller.OnCardClick(this);
    }

    /// <summary>
    /// Needs data from InitUI. Without an OtomeButton only the sprite changes.
    /// </summary>
    public void ShowFront()
    {
        sprite.spriteName = data.ResName;
        if (GetComponent<OtomeButton>() != null)
        {
            GetComponent<OtomeButton>().normalSprite = data.ResName;
        }
    }

    public void ShowBack()
    {
        sprite.spriteName = controller.BackSpriteName;
        if (GetComponent<OtomeButton>() != null)
        {
            GetComponent<OtomeButton>().normalSprite = controller.BackSpriteName;
        }
    }
}
