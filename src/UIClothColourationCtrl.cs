/*
 * Drives the dyeing screen. It shows the gold balance, three colour swatches and the dye and cloth
 * materials for the selected scheme. It also shows the make button's ready state, up or down
 * arrows, and a success tip. Each of the three Show*Colors methods picks one scheme. It marks that
 * swatch, shows that scheme's dye, and fills the two cloth slots with the other two item ids.
 * GetMatereialScheme then reads which cloth slot has its Pick marker active.
 */
using UnityEngine;
using Protocols;

public class UIClothColourationCtrl : MonoBehaviour
{
    const string CanMakeButtonName = "button-ranse";
    const string CannotMakeButtonName = "button-ranse";
    const string CanMakeLableName = "zi-ranse";
    const string CannotMakeLabelName = "zi-ranse";

    const string UpName = "Up";
    const string DropName = "Drop";

    [SerializeField]
    ClothColourationCtrl mCtrl;

    public GameObject ItemShow;
    public GameObject MakeShow;

    public UILabel PlayerGold;
    public UILabel CostGold;
    public UISprite[] Colours;
    public UIManufactureMaterialShow Dye;
    public UIManufactureClothShow[] Cloths;
    public UISprite MakeButton;
    TweenScale CanMakeAnim;
    public UISprite[] UpDrops;
    public TweenScale SuccessTips;

    public void InitUI()
    {
        SetGold();

        // The success tip starts hidden. ShowSuccess turns it on and replays it.
        SuccessTips.gameObject.SetActive(false);

        ItemShow.SetActive(false);
        MakeShow.SetActive(false);
    }

    public void SetGold()
    {
        PlayerGold.text = GameMainController.Instance.MainActorAttr.Gold.ToString();
    }


    /// <summary>
    /// Each sprite name is "Color" followed by the ItemColor name of the id. An id with no named
    /// enum member prints as its number, for example "Color7".
    /// </summary>
    public void ShowColoursPlan(ColorationData data)
    {
        if (Colours != null)
        {
            Colours[0].spriteName = string.Format("Color{0}", ((ItemColor)data.ProductButtonColor).ToString());
            Colours[1].spriteName = string.Format("Color{0}", ((ItemColor)data.Material1ButtonColor).ToString());
            Colours[2].spriteName = string.Format("Color{0}", ((ItemColor)data.Material2ButtonColor).ToString());
        }
    }
    /// <summary>
    /// The first swatch's child marker is the only one shown. The dye is ProductDyeId, and the
    /// cloth slots show Material1Id and Material2Id. The other two methods rotate this pattern.
    /// </summary>
    public void ShowPrimaryColors(ColorationData data)
    {
        if (Colours != null)
        {
            Colours[0].transform.GetChild(0).gameObject.SetActive(true);
            Colours[1].transform.GetChild(0).gameObject.SetActive(false);
            Colours[2].transform.GetChild(0).gameObject.SetActive(false);
        }

        if (Dye)
        {
            MaterialEntry entry = new MaterialEntry();
            entry.ItemId = data.ProductDyeId;
            entry.Count = data.DyeCount;
            Dye.Show(entry);
        }

        if (Cloths != null)
        {
            Cloths[0].Show(data.Material1Id);
            Cloths[1].Show(data.Material2Id);
        }

        if (CostGold)
        {
            CostGold.text = data.CostGold.ToString();
        }

        MakeShow.SetActive(true);
    }
    /// <summary>
    /// The second swatch is marked. The dye is Material1DyeId, and the cloth slots show ProductId
    /// and Material2Id.
    /// </summary>
    public void ShowSecondColors(ColorationData data)
    {
        if (Colours != null)
        {
            Colours[0].transform.GetChild(0).gameObject.SetActive(false);
            Colours[1].transform.GetChild(0).gameObject.SetActive(true);
            Colours[2].transform.GetChild(0).gameObject.SetActive(false);
        }


        if (Dye)
        {
            MaterialEntry entry = new MaterialEntry();
            entry.ItemId = data.Material1DyeId;
            entry.Count = data.DyeCount;
            Dye.Show(entry);
        }

        if(Cloths != null)
        {
            Cloths[0].Show(data.ProductId);
            Cloths[1].Show(data.Material2Id);
        }

        if(CostGold)
        {
            CostGold.text = data.CostGold.ToString();
        }

        MakeShow.SetActive(true);
    }
    /// <summary>
    /// The third swatch is marked. The dye is Material2DyeId, and the cloth slots show ProductId
    /// and Material1Id.
    /// </summary>
    public void ShowThirdColors(ColorationData data)
    {
        if(Colours != null)
        {
            Colours[0].transform.GetChild(0).gameObject.SetActive(false);
            Colours[1].transform.GetChild(0).gameObject.SetActive(false);
            Colours[2].transform.GetChild(0).gameObject.SetActive(true);
        }

        if (Dye)
        {
            MaterialEntry entry = new MaterialEntry();
            entry.ItemId = data.Material2DyeId;
            entry.Count = data.DyeCount;
            Dye.Show(entry);
        }

        if (Cloths != null)
        {
            Cloths[0].Show(data.ProductId);
            Cloths[1].Show(data.Material1Id);
        }

        if (CostGold)
        {
            CostGold.text = data.CostGold.ToString();
        }

        MakeShow.SetActive(true);
    }

    public void SetButtonState(bool can)
    {
        if (MakeButton)
        {
            // The scale is reset first so that a stopped pulse does not leave the button at an
            // in-between size.
            MakeButton.transform.localScale = Vector3.one;
        }

        // The scale animation is created only once, the first time the button becomes usable.
        // After that it is only enabled or disabled.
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

    /// <summary>
    /// i indexes UpDrops directly, so it must be inside the array. isUp picks the "Up" sprite,
    /// otherwise "Drop", and the arrow is then shown.
    /// </summary>
    public void SetUpPike(int i, bool isUp)
    {
        if (UpDrops[i] != null)
        {
            if (isUp)
            { UpDrops[i].spriteName = UpName; }
            else
            { UpDrops[i].spriteName = DropName; }

            UpDrops[i].gameObject.SetActive(true);
        }
    }

    public void CloseAllPike()
    {
        for (int i = 0; i < UpDrops.Length; i++)
        {
            UpDrops[i].gameObject.SetActive(false);
        }
    }

    public void ShowSuccess()
    {
        SuccessTips.gameObject.SetActive(true);
        // Both the scale tween and the TweenAlpha on the same object are reset, so every success
        // shows the full fade and scale again.
        SuccessTips.ResetToBeginning();
        SuccessTips.PlayForward();
        SuccessTips.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    /// <summary>
    /// Returns the index of the first cloth slot whose Pick marker is active. If no slot is picked,
    /// it returns Cloths.Length, which is 2 for two slots.
    /// </summary>
    public int GetMatereialScheme()
    {
        for (int i = 0; i < Cloths.Length; i++)
        {
            if(Cloths[i].Pick.activeSelf)
            {
                return i;
            }
        }

        return Cloths.Length;
    }
}
