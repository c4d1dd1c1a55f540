/*
 * Extends the item detail popup with a source list that takes the place of the left detail
 * section. ShowDetailInfo always returns to the detail side before the base class fills in the
 * item. OnSourceBtnClick reads whether leftPart is active to pick the other state and runs it at
 * once. The two state methods swap which section is visible and relabel the button with text from
 * GameConstDB.
 */
using UnityEngine;

public class UI_BackPackDetail :UI_ItemDetail
{
    [SerializeField]
    private UIButton SourceBtn;
    [SerializeField]
    private GameObject leftPart;
    [SerializeField]
    private UIScrollView sourceScoll;
    [SerializeField]
    private UIButton sourceBtn;
    
    private EventDelegate sourceBtnEvent;
    
    public override void ShowDetailInfo(ItemData item) 
    {
        leftPart.SetActive(true);
        sourceScoll.gameObject.SetActive(false);
        base.ShowDetailInfo(item);
    }
    
    private void initbackPackItemAttr(int AttrID,Transform targetLabel)
    {
       // Looks up the attribute by ID and applies its text, colour and the sprite of the child
       // named BgSprite.
       skillAttrdata data= BackPackAttrDB.Instance.getSkillAttrDataByID(AttrID);
       targetLabel.GetComponent<UILabel>().text = data.des;
       targetLabel.FindChild("BgSprite").GetComponent<UISprite>().spriteName = data.spriteName;
       targetLabel.GetComponent<UILabel>().color = data.targetColor;
    }

    public void OnSourceBtnClick()
    {
        // An active left section means the detail side is showing, so the click switches to the
        // source list, and the reverse when it is not.
        if (leftPart.activeSelf)
        {
            sourceBtnEvent = new EventDelegate(openSource);
        }
        else
        {
            sourceBtnEvent = new EventDelegate(closeSource);
        }
        sourceBtnEvent.Execute();
    }

    #region SetActive
    private void closeSource()
    {
        leftPart.SetActive(true);
        sourceBtn.transform.FindChild("Label").GetComponent<UILabel>().text = GameConstDB.Instance.GetConstByKey("Getsource");
        sourceScoll.gameObject.SetActive(false);
        
    }
    private void openSource()
    {
        leftPart.SetActive(false);
        sourceScoll.gameObject.SetActive(true);
        // The button label names the view that the next click returns to.
        sourceBtn.transform.FindChild("Label").GetComponent<UILabel>().text = GameConstDB.Instance.GetConstByKey("detail");
    }

    private void RefurshSourceList()
    {

    }
    #endregion
}
