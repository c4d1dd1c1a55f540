/*
 * Drives the cloth-making screen. For a chosen item, ShowMaterial looks up its recipe and fills up
 * to Materials.Length material slots. It checks whether the drawing paper, the materials and the
 * gold are all sufficient, and writes the three results into flags on mCtrl. SetButtonState and
 * ShowSuccess then update the make button and the success tip.
 */
using UnityEngine;

public class UIClothManufactureCtrl : MonoBehaviour {

    const string CanMakeButtonName="button-zhizuo";
    const string CannotMakeButtonName="button-zhizuo";
    const string CanMakeLableName="zi-zhizuo";
    const string CannotMakeLabelName="zi-zhizuo";

    [SerializeField]
    ClothManufactureCtrl mCtrl;

    public GameObject ItemShow;
    public GameObject MakeShow;

    public UILabel PlayerGold;
    public UILabel CostGold;
    public UIManufactureMaterialShow[] Materials;
    public UISprite MakeButton;
    TweenScale CanMakeAnim;
    /// <summary>
    /// The recipe's gold cost as a number, kept next to the text label so other code can compare it
    /// without parsing the label.
    /// </summary>
    [HideInInspector]
    public int CostGoldPrice;

    public GameObject TemporaryObtain;
    public TweenScale SuccessTips;

    public void InitUI()
    {
        SetGold();

        ItemShow.SetActive(false);
        MakeShow.SetActive(false);
        TemporaryObtain.SetActive(false);
        SuccessTips.gameObject.SetActive(false);
    }
    public void SetGold()
    {
        PlayerGold.text = GameMainController.Instance.MainActorAttr.Gold.ToString();
    }
    public void ShowMaterial(ItemData data)
    {
        MakeData make = ManufactureMakeDB.Instance.GetDataByID(data.id);

        ItemShow.SetActive(true);

        // Starts as true and is ANDed with each shown slot's isAmple. A recipe with no materials
        // therefore counts as sufficient, and a single short material makes it false.
        bool ample = true;
        if (make != null)
        {
            CostGold.text = make.ConsumeGold.ToString();
            CostGoldPrice = make.ConsumeGold;
            int i;
            // Slots past the recipe's material count are hidden. For example, a recipe with two
            // materials and four slots shows slots 0 and 1 and hides slots 2 and 3.
            for (i = 0; i < Materials.Length; i++)
            {
                if(i<make.Materials.Count)
                {
                    Materials[i].gameObject.SetActive(true);
                    Materials[i].Show(make.Materials[i]);
                    ample &= Materials[i].isAmple;
                }
                else
                {
                    Materials[i].gameObject.SetActive(false);
                }
            }

            // The drawing paper counts as sufficient only if the package holds at least one. When
            // it is missing, the TemporaryObtain prompt is shown.
            Item packageIteme = GameMainController.Instance.GetPackageNetData.GetItemById(make.DrawingPaperId);
            if (packageIteme != null)
            {
                if (packageIteme.Count >= 1)
                {
                    mCtrl.isDrawingAmple = true;
                }
                else
                {
                    mCtrl.isDrawingAmple = false;
                }
            }
            else
            {
                mCtrl.isDrawingAmple = false;
            }

            TemporaryObtain.SetActive(!mCtrl.isDrawingAmple);

            mCtrl.isMaterialAmple = ample;
            // For example, with 100 gold and a cost of 120, isGoldAmple is false.
            if (GameMainController.Instance.MainActorAttr.Gold >= make.ConsumeGold)
            {
                mCtrl.isGoldAmple = true;
            }
            else
            {
                mCtrl.isGoldAmple = false;
            }

            MakeShow.SetActive(true);
        }
        else
        {
            MakeShow.SetActive(false);
            // No recipe was found, so the make panel stays hidden and the error is logged.
            Logger.LogError(string.Format("not found makedata for item id is {0}", data.id));
        }
    }

    /// <summary>
    /// Works the same way as the button handling in UIClothColourationCtrl. The scale is reset, the
    /// pulse animation is created once on the first usable state, and it is then only toggled.
    /// </summary>
    public void SetButtonState(bool can)
    {
        if (MakeButton)
        {
            MakeButton.transform.localScale = Vector3.one;
        }

        if (can && CanMakeAnim == null)
        {
            CanMakeAnim = GlobalFunc.ShowScaleEffect(MakeButton.gameObject);
        }

        if (CanMakeAnim != null)
        {
            CanMakeAnim.enabled = can;
        }

        if (can)
        {
            if (MakeButton)
            {
                MakeButton.spriteName = CanMakeButtonName;
                MakeButton.transform.GetChild(0).GetComponent<UISprite>().spriteName = CanMakeLableName;
            }
        }
        else
        {
            if (MakeButton)
            {
                MakeButton.spriteName = CannotMakeButtonName;
                MakeButton.transform.GetChild(0).GetComponent<UISprite>().spriteName = CannotMakeLabelName;
            }
        }
    }

    public void ShowSuccess()
    {
        SuccessTips.gameObject.SetActive(true);
        SuccessTips.ResetToBeginning();
        SuccessTips.PlayForward();
        SuccessTips.GetComponent<TweenAlpha>().ResetToBeginning();
    }
}
