/*
 * Extends the manufacture card with a makeability check. A recipe card stays locked until its
 * drawing paper is owned, and AllOwned appears only when every material and the gold cost are
 * covered. Show runs the base display, whose own UpdateItemSign call already reaches the override
 * with the owned product. It then clears the selection mark and runs the check again with a null
 * item, so the recipe is looked up by item id.
 */
using UnityEngine;

public class ManufactureMakeItem : ManufactureItem
{

    public GameObject AllOwned;
    public UILabel SourceName;

    public override void Show(ItemData itemData, System.Action<ManufactureItem> onClick)
    {
        base.Show(itemData, onClick);

        if (Selected)
        {
            Selected.SetActive(false);
        }

        UpdateItemSign(null, itemData.id);
    }

    public override void UpdateItemSign(Item item, int itemId)
    {
        base.UpdateItemSign(item, itemId);
        MakeData data = null;

        // With an item, the recipe is found by the owned item's Id; otherwise it is found by the
        // id passed in.
        if (item != null)
        {
            data = ManufactureMakeDB.Instance.GetDataByID(item.Id);
        }
        else
        {
            data = ManufactureMakeDB.Instance.GetDataByID(itemId);
        }

        if (data != null)
        {
            Item ownerDrawPaper = GameMainController.Instance.GetPackageNetData.GetItemById(data.DrawingPaperId);
            ItemData itemDrawPaper = ItemDB.Instance.GetItemById(data.DrawingPaperId);

            if (ownerDrawPaper != null)
            {
                // A paper entry with a count of 0 counts as not owned and takes the locked branch
                // below.
                if (ownerDrawPaper.Count > 0)
                {
                    Locked.SetActive(false);

                    bool enough = true;

                    for (int i = 0; i < data.Materials.Count; i++)
                    {
                        Item ownMaterial = GameMainController.Instance.GetPackageNetData.GetItemById(data.Materials[i].ItemId);
                        if (ownMaterial != null)
                        {
                            // Every material must be covered. Needing 3 of one and 2 of another
                            // while holding 5 and 1 leaves enough false.
                            enough &= (ownMaterial.Count >= data.Materials[i].Count);
                        }
                        else
                        {
                            // A material missing from the package fails the check at once.
                            enough = false;
                            break;
                        }
                    }

                    if (enough)
                    {
                        AllOwned.SetActive(GameMainController.Instance.MainActorAttr.Gold >= data.ConsumeGold);
                    }
                    else
                    {
                        AllOwned.SetActive(false);
                    }
                }
                else
                {
                    Locked.SetActive(true);

                    if (SourceName)
                    {
                        if (itemDrawPaper != null && itemDrawPaper.SourceInfos.Length > 0)
                        {
                            // The locked card shows where the paper comes from, using only its
                            // first listed source.
                            string name = SourceDB.Instance.GetSourceName(itemDrawPaper.SourceInfos[0].SrcScene);
                            SourceName.text = name;
                        }
                        else
                        {
                            SourceName.text = string.Empty;
                        }
                    }

                    AllOwned.SetActive(false);
                }
            }
            else
            {
                Locked.SetActive(true);
                if (SourceName)
                {
                    if (itemDrawPaper != null && itemDrawPaper.SourceInfos.Length > 0)
                    {
                        string name = SourceDB.Instance.GetSourceName(itemDrawPaper.SourceInfos[0].SrcScene);
                        SourceName.text = name;
                    }
                    else
                    {
                        SourceName.text = string.Empty;
                    }
                }

                AllOwned.SetActive(false);
            }
        }

        if (Owned && Count)
        {
            // Owned follows the lock state just set, so a locked recipe never shows a count.
            if (Locked.activeSelf)
            {
                Owned.SetActive(false);
            }
            else
            {
                if (item != null)
                {
                    Count.text = item.Count.ToString();
                    Owned.SetActive(true);
                }
                else
                {
                    // With no item passed in, the count comes from the package entry for itemId.
                    // If there is none, Owned keeps the state the base Show gave it.
                    Item product = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
                    if (product != null)
                    {
                        Count.text = product.Count.ToString();
                        Owned.SetActive(true);
                    }
                }
            }
        }
    }
}
