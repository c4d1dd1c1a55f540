/*
 * Runs a panel with two sections, one for animations and one for effect types, each shown or
 * hidden by its own switch button. Start hides both sections and then fills the grids. The
 * animation grid gets one button per animation name in AnimationDB, grouped by AnimType, and each
 * button plays its own animation through AnimIdleController. The effect type grid gets one
 * labelled button per ItemType, with no click action. The switch methods flip a flag, show or hide
 * the section, and relabel the button.
 */
using UnityEngine;
using System;

public class UI_ArtMainCtrl : MonoBehaviour {

    [SerializeField]
    private GameObject AnimationPart;
    [SerializeField]
    private UIButton AnimationButton;
    [SerializeField]
    private UIGrid AnimItemGrid;
    [SerializeField]
    private UIButton AnimItemButton;
    [SerializeField]
    private PlayerIdleController AnimIdleController;

    private bool animationOpen = false;

    [SerializeField]
    private GameObject EffectPart;
    [SerializeField]
    private UIButton EffectButton;
    [SerializeField]
    private UIGrid EffectItemGrid;
    [SerializeField]
    private UIGrid EffectTypeGrid;
    [SerializeField]
    private UIButton EffectTypeButton;
    [SerializeField]
    private UIButton EffectItemButton;
    private bool effectOpen = false;

    private string AnimStatusOn = "Animation";
    private string AnimStatusOff = "Close Anim";
    private string EffectStatusOn = "Effect";
    private string EffectStatusOff = "Close Effect";

    void Start () {
        AnimationPart.SetActive(false);
        EffectPart.SetActive(false);
        InitAnimationGrid();
        InitEffectTypeGrid();
	}
    void InitAnimationGrid()
    {
        // Loads the animation data before AllTypeAnimationDic is read.
        SingletonMonoBehaviour<AnimationDB>.Instance.InitAnimationData();
        foreach(var pair in SingletonMonoBehaviour<AnimationDB>.Instance.AllTypeAnimationDic)
        {
            foreach(var str in pair.Value)
            {
                // These locals are captured by the click lambda below, so each button plays its
                // own type and name.
                AnimType type = pair.Key;
                string animName = str;
                UIButton inst = UnityEngine.Object.Instantiate(AnimItemButton) as UIButton;
                AnimItemGrid.AddChild(inst.transform);
                GlobalFunc.ResetTransform(inst.transform);
                inst.transform.name = str;
                // Each clone is activated explicitly, and its label is set only when the first
                // child carries a UILabel.
                inst.gameObject.SetActive(true);
                if(inst.transform.GetChild(0).GetComponent<UILabel>() != null)
                    inst.transform.GetChild(0).GetComponent<UILabel>().text = str;
                // Removes any click handlers copied from the template before adding this button's
                // own.
                inst.onClick.Clear();
	            inst.onClick.Add(new EventDelegate(() =>
	            {
                    AnimIdleController.PlayInsertAnim(type, animName);
	            }));
            }
        }
    }
    void InitEffectTypeGrid()
    {
        foreach (var value in Enum.GetValues(typeof(ItemType)))
        {
            var enumVal = (ItemType)value;
            UIButton inst = UnityEngine.Object.Instantiate(EffectTypeButton) as UIButton;
            EffectTypeGrid.AddChild(inst.transform);
            GlobalFunc.ResetTransform(inst.transform);
            inst.transform.name = enumVal.ToString();
            inst.gameObject.SetActive(true);
            if(inst.transform.GetChild(0).GetComponent<UILabel>() != null)
                inst.transform.GetChild(0).GetComponent<UILabel>().text = enumVal.ToString();
            // These buttons are left with an empty click list.
            inst.onClick.Clear();
        }
    }
    public void OnAnimationSwitch()
    {
        animationOpen = !animationOpen;
        // While a section is open, its button shows the close text; while closed, it shows the
        // section name.
        AnimationButton.transform.GetChild(0).GetComponent<UILabel>().text = animationOpen?AnimStatusOff:AnimStatusOn;
        AnimationPart.SetActive(animationOpen);
    }
    public void OnEffectSwitch()
    {
        effectOpen = !effectOpen;
        EffectButton.transform.GetChild(0).GetComponent<UILabel>().text = effectOpen ? EffectStatusOff : EffectStatusOn;
        EffectPart.SetActive(effectOpen);
    }
}
