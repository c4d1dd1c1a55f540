/*
 * Holds a clothes description label and four package entries for a charge package view.
 */
using UnityEngine;

public class UIChargePackageView : MonoBehaviour
{
    public UILabel clothesDesLabel;
    public UIChargePackageItem firstPackageItem;
    public UIChargePackageItem secondPackageItem;
    public UIChargePackageItem thirdPackageItem;
    public UIChargePackageItem fourthPackageItem;

    public void ShowView()
    {
    }

    public void OnHideViewClick()
    {
        
    }
}
