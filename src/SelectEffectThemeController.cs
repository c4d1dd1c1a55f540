/*
 * Shows the scrolls that can decorate an item's slot and reports the one picked. CreateItems
 * collects the scrolls matching the item's type, owned ones first. It fills reused or newly cloned
 * rows, marks each as owned and as the scroll in use, and wires each row's button to OnItemClick
 * once. Clicking an owned scroll that is not in use hides the panel and passes its data to the
 * callback, and clicking an unowned one opens its item detail.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectEffectThemeController : MonoBehaviour
{
    public UI_EffectThemeShow ItemTemplate;

    public UIGrid Grid;

    private List<UI_EffectThemeShow> cacheObjects = new List<UI_EffectThemeShow>();

    /// <summary>
    /// The callback from the latest CreateItems call, replaced on every call.
    /// </summary>
    private OnSelectEffect mOnSeleced;

    /// <summary>
    /// 创造物品列表
    /// </summary>
    /// <param name="item"></param>
    /// <param name="onSelected"></param>
    public void CreateItems(Item item, OnSelectEffect onSelected)
    {
        // The item's own type is used as the slot position that scrolls are matched against.
        LinkedList<ItemData> itemData = GetShowItems(item.ItemData.type);

        //默认隐藏所有children
        foreach (UI_EffectThemeShow child in cacheObjects)
        {
            child.gameObject.SetActive(false);
        }

        mOnSeleced = onSelected;

        int count = 0;
        foreach (ItemData data in itemData)
        {
            UI_EffectThemeShow item1 = null;

            //重复使用
            if (count < cacheObjects.Count)
            {
                item1 = cacheObjects[count];
            }
            else if (ItemTemplate != null)
            {
                // New rows are clones of ItemTemplate, kept in the cache for later calls.
                item1 = Instantiate(ItemTemplate) as UI_EffectThemeShow;
                cacheObjects.Add(item1);
            }

            if (Grid)
            {
                Grid.AddChild(item1.transform);

                //重置位置和缩放比例
                GlobalFunc.ResetTransform(item1.transform);
            }

            bool isGot = GameMainController.Instance.GetPackageNetData.OwnedItem(data.id);
            bool isUsed = false;
            // The scroll in use comes from the item's current effect and position; the row
            // matching it is marked used, and clicking it does nothing.
            EffectPartEntry partData = ManufactureEffectDB.Instance.GetEffectPartData(item.EffectData.Id, item.EffectData.Position);
            if (partData != null && data.id == partData.ScrollId)
            {
                isUsed = true;
            }
            item1.Show(data, isGot, isUsed);

            UIButton button = item1.GetComponent<UIButton>();
            // The listener is added only to a button with none, so reused rows are not wired
            // twice; the bound parameter is the row object itself.
            if (button && button.onClick.Count == 0)
            {
                EventDelegate ed = new EventDelegate(this, "OnItemClick");
                ed.parameters[0] = new EventDelegate.Parameter(item1);
                button.onClick.Add(ed);
            }
            item1.gameObject.SetActive(true);
            count++;
        }

        //隐藏模版
        if (ItemTemplate != null)
        {
            // The template is hidden once the rows are built, while each clone was activated on
            // its own.
            ItemTemplate.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);

        if (Grid)
            Grid.Reposition();
    }

    void OnItemClick(UI_EffectThemeShow data)
    {
        if (data.IsGot)
        {
            if (data.IsUsed)
                return;

            if (mOnSeleced != null)
            {
                gameObject.SetActive(false);
                mOnSeleced(data.GetData);
            }
        }
        else
        {
            //主相机在父物体中
            Camera camera = GetComponentInParent<Camera>();
            // The detail view opens only when a Camera is found on this object or one of its
            // parents.
            if (camera != null)
            {
                DetailController.ShowItemDetail(data.Id, new string[] { "true" });
            }
        }
    }

    //筛选出需要显示的道具
    LinkedList<ItemData> GetShowItems(ItemType position)
    {
        LinkedList<ItemData> itemList = new LinkedList<ItemData>();

        foreach (ItemData data in ItemDB.Instance.items)
        {
            //类型为Scroll . 卷轴的装饰部位为position .
            if (data.type == ItemType.Scroll && data.effectPosition == position)
            {
                //已获得
                if (GameMainController.Instance.GetPackageNetData.OwnedItem(data.id))
                {
                    // AddFirst for owned scrolls and AddLast for the rest puts owned ones on top
                    // in reverse ItemDB order; e.g. owned A then B gives B, A, followed by the
                    // unowned scrolls in ItemDB order.
                    itemList.AddFirst(data);
                }
                //未获得
                else
                {
                    itemList.AddLast(data);
                }
            }
        }

        return itemList;
    }

    public void OnScreenClick()
    {
        gameObject.SetActive(false);
    }

    public delegate void OnSelectEffect(ItemData data);
}
