/*
 * Runs a tips popup that is reused in several layouts: plain text tips, skill details with
 * cooldown and next-level text, a rename step with free or paid variants, and a backpack skill
 * item. Each init method fills the labels, decides which buttons and sub-parts are visible, and
 * stores callbacks. The button handlers call those callbacks only when they are set. A background
 * click hides the popup through TweenControlTips unless a cancel callback is set, in which case
 * closing is left to that callback.
 */
using UnityEngine;
using System;

public class UI_BagTipsControl : MonoBehaviour 
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel DesCribLabel;
    [SerializeField]
    private UILabel DownDesLabel;
    [SerializeField]
    private UILabel rigthtopLabel;
    [SerializeField]
    private UIButton cancelBtn;
    [SerializeField]
    private UIButton MidBtn;
    [SerializeField]
    private UIButton ConfirmBtn;

    //change name part
    [SerializeField]
    private GameObject ChangeNamePart;
    [SerializeField]
    private UIButton RandomNameBtn;
    [SerializeField]
    public UIInput inputName;

	// skill part
	[SerializeField]
	private UILabel skillDeslab;
	
	private Action OnConfirmDoMethod;
    private Action OnCancelMethod;
    private Action OnMidBtnMetod;
    private EventDelegate scalecallback;

    private TweenControlTips tweenCtrl;

	void Awake()
    {
        // The finish callback is created only when a TweenScale is on this object, since
        // ScaleCallbackMethod unregisters it from that tween.
        if(scalecallback == null&&GetComponent<TweenScale>() != null)
        {
           scalecallback =  new EventDelegate(ScaleCallbackMethod);
        }
    }

    public void initbackTipsPage(string TitleInfo,string descriInfo,string DownLabel,string toprightlabel)
    {
        titleLabel.text = TitleInfo;
        DesCribLabel.text = descriInfo;
        DownDesLabel.text = DownLabel;
        rigthtopLabel.text = toprightlabel;
		
		// The base layout hides the skill description; IntiBackPackSkillItem turns it back on
		// afterwards.
		skillDeslab.gameObject.SetActive(false);

        //default
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing when the skill ID is unknown.
    /// </summary>
    public void ShowDetail(int skillId)
    {
        SkillItemdata skill = SkillDB.Instance.getSkillItemById(skillId);
        if (skill != null)
        {
            titleLabel.text = skill.Name;
            DesCribLabel.text = skill.Desc;
            rigthtopLabel.text = string.Format( GameConstDB.Instance.GetConstByKey("CoolDownTips"),skill.cooldownTime);
            // The next level is looked up as skillId + 1, so skill 1001 reads its level from 1002;
            // if that entry is missing, DownDesLabel keeps whatever text it had.
            skill = SkillDB.Instance.getSkillItemById(skillId + 1);
            if (skill != null)
            {
                DownDesLabel.text = string.Format( GameConstDB.Instance.GetConstByKey("NextLevelNeed"),skill.level);
            }
            cancelBtn.gameObject.SetActive(false);
            MidBtn.gameObject.SetActive(false);
            tweenCtrl = GetComponent<TweenControlTips>();
            if(tweenCtrl == null)
            {
                // Adds the tween component when absent so that ShowTweenControl has one to drive.
                gameObject.AddComponent<TweenControlTips>();
            }
            TweenControlTips.ShowTweenControl(gameObject);
        }
    }

    public void initChangeNamePart(string tittlename,bool iffirst,Action ConfirmMessage, Action CancelMessage)
    {
        // Empties the description, bottom and corner labels and activates the object before the
        // rename layout is applied.
        initbackTipsPage(tittlename, string.Empty, string.Empty, string.Empty);
        gameObject.SetActive(true);
        MidBtn.gameObject.SetActive(true);
        ConfirmBtn.gameObject.SetActive(false);
        cancelBtn.gameObject.SetActive(true);
        ChangeNamePart.SetActive(true);
        // Chooses between the children named free and cost, so exactly one of the two variants is
        // shown.
        if (iffirst)
        {
            ChangeNamePart.transform.FindChild("free").gameObject.SetActive(true);
            ChangeNamePart.transform.FindChild("cost").gameObject.SetActive(false);
        }
        else
        {
            ChangeNamePart.transform.FindChild("cost").gameObject.SetActive(true);
            ChangeNamePart.transform.FindChild("free").gameObject.SetActive(false);
        }
        // In this layout the middle button acts as confirm, because ConfirmBtn is hidden.
        OnMidBtnMetod = ConfirmMessage;
        OnCancelMethod = CancelMessage;
        
    }
    
    /// <summary>
    /// DownLabel goes to skillDeslab while DownDesLabel is emptied; with every button hidden,
    /// OnBlockClick and its cancel callback are the only way out.
    /// </summary>
    public void IntiBackPackSkillItem(string TitleInfo, string descriInfo, string DownLabel, string toprightlabel, Action CancelMethod)
    {
        initbackTipsPage(TitleInfo, descriInfo, string.Empty, toprightlabel);
        skillDeslab.gameObject.SetActive(true);
        skillDeslab.text = DownLabel;
        cancelBtn.gameObject.SetActive(false);
        MidBtn.gameObject.SetActive(false);
        ConfirmBtn.gameObject.SetActive(false);
        ChangeNamePart.SetActive(false);
        OnCancelMethod = CancelMethod;
    }

    public void OnMidBtnClick()
    {
        if(OnMidBtnMetod != null)
        {
            OnMidBtnMetod();
        }
    }

    public void OnCancelBtnClick()
    {
        if(OnCancelMethod != null)
        {
            OnCancelMethod();
        }
    }
    public void OnConfirmClick()
    {
        // The popup is hidden before the callback runs.
        gameObject.SetActive(false);
        if (OnConfirmDoMethod != null)
        {
            OnConfirmDoMethod();
        }
    }
    private void ScaleCallbackMethod()
    {
        // Unregisters itself, so the deactivation runs once for each registration.
        gameObject.SetActive(false);
        GetComponent<TweenScale>().RemoveOnFinished(scalecallback);
    }
    public void OnBlockClick()
    {
        //NGUI block background
        if(OnCancelMethod != null)
        {
            // A set cancel callback takes over closing, and the popup is then not tweened away
            // here.
            OnCancelMethod();
        }
        else
        {
            TweenControlTips.HideTweenControl(gameObject);
        }
       
    }

}
