/*
 * Shows a clothing item. It displays a model, the item's name, owned count, star level and style
 * grades. It can also show arrows comparing each style grade with another item's grade.
 * CreateEmptyActor loads a display model under the fixed RoleName, and OnDestroy removes the role
 * under that same name. Call CreateEmptyActor before showing items so that ModelShowCtrl has a
 * model to dress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManufactureItemShow : MonoBehaviour {

    const string UpName = "Up";
    const string DropName = "Drop";
    public const string RoleName= "_ManufactureModelShow_";

    public ModelShowFixCamera ModelShowCtrl;

    public UILabel ItemName;
    public UILabel ItemNumber;

    public UIGrid StarGrid;
    public GameObject[] Stars;

    public UISprite[] ItemAttrs;
    public UISprite[] ItemAttrsLevel;
    public UISprite[] UpOrDorp;

    GameObject roleGo;

    /// <summary>
    /// Advances the role loader one step per frame until it finishes. The model is handed to
    /// ModelShowCtrl only if the result is a ModelDisplayActor.
    /// </summary>
    public IEnumerator CreateEmptyActor()
    {
        RoleCreation.RoleManager rl = RoleCreation.RoleManager.Instance;
        RoleCreation.CharacterOrder order = new RoleCreation.CharacterOrder();
        order.RoleType = RoleType.ClothesDisplay;
        order.actorType = CharacterType.FemaleModel;
        order.Sex = SexType.Female;
        order.RoleName = RoleName;

        RoleCreation.RoleLoader roleLoader = rl.CreateRole(order);

        while (roleLoader.MoveNext())
        {
            yield return null;
        }

        ModelDisplayActor actor = roleLoader.GetRole as ModelDisplayActor;

        if (actor != null)
        {
            roleGo = actor.Body;
            ModelShowCtrl.InitModelInfo(roleGo, actor);
        }
    }

    public void ShowItem(ItemData item)
    {
        // The model display runs as a coroutine on GameMainController.Instance, not on this
        // component.
        GameMainController.Instance.StartCoroutine(ModelShowCtrl.ModelItemDisplay(item));

        ItemName.text = item.name;

        List<StyleType> types = ItemDB.Instance.GetAllStyleTypeById(item.id);

        // ItemAttrs and ItemAttrsLevel are indexed by style position, so they need at least as
        // many entries as the item has style types.
        for (int i = 0; i < types.Count; i++)
        {
            StyleData data = ItemDB.Instance.GetStyleDataByType(types[i]);
            ItemAttrs[i].spriteName = data.VerBgSpriteName;

            ItemScoreGrade grade = ItemDB.Instance.GetStyleTypeGradeById(item.id, types[i]);
            ItemAttrsLevel[i].spriteName = ItemDB.Instance.GetSpriteByGrade(grade);
        }

        Item packageItem = GameMainController.Instance.GetPackageNetData.GetItemById(item.id);
        if (packageItem != null)
        {ItemNumber.text = packageItem.Count.ToString();}
        else
        {ItemNumber.text = "0";}

        // One star is shown per level. For example, level 3 with five stars shows the first three
        // and hides the last two.
        for (int i = 0; i < Stars.Length; i++)
        {
            if (i < item.level)
            {
                Stars[i].SetActive(true);
            }
            else
            {
                Stars[i].SetActive(false);
            }
        }

        // The grid is laid out again after the stars are shown or hidden.
        StarGrid.Reposition();
    }

    /// <summary>
    /// Shows the item as above and then compares each style grade with the item whose id is given.
    /// An id of 0 means there is nothing to compare, so every arrow is hidden.
    /// </summary>
    public void ShowItem(ItemData item, int id)
    {
        ShowItem(item);

        List<StyleType> types = ItemDB.Instance.GetAllStyleTypeById(item.id);
        for (int i = 0; i < types.Count; i++)
        {
            ItemScoreGrade grade = ItemDB.Instance.GetStyleTypeGradeById(item.id, types[i]);

            if (id == 0)
            {
                closePick(i);
            }
            else
            {
                ItemData oriItem = ItemDB.Instance.GetItemById(id);
                ItemScoreGrade oriGrade = ItemDB.Instance.GetStyleTypeGradeById(oriItem.id, types[i]);

                Logger.Log("------>>" + grade + "------>>" + oriGrade);

                // Grades are compared as enum values. A greater grade shows the "Drop" sprite, an
                // equal grade hides the arrow, and a smaller grade shows the "Up" sprite.
                if (grade > oriGrade)
                {
                    SetUpPike(i, false);
                }
                else if (grade == oriGrade)
                {
                    closePick(i);
                }
                else
                {
                    SetUpPike(i, true);
                }
            }
        }
    }

    /// <summary>
    /// An Item that is passed in supplies the count directly. Otherwise the count is looked up in
    /// the package by itemId, and "0" is shown when nothing is found.
    /// </summary>
    public void UpdateItemNumber(Item item, int itemId)
    {
        if (ItemName)
        {
            if (item != null)
            {
                ItemNumber.text = item.Count.ToString();
            }
            else
            {
                Item packageItem = GameMainController.Instance.GetPackageNetData.GetItemById(itemId);
                if (packageItem != null)
                {
                    ItemNumber.text = packageItem.Count.ToString();
                }
                else
                {
                    ItemNumber.text = "0";
                }
            }
        }
    }

    public void HideModelCamera()
    {
        if (ModelShowCtrl.ModelCamera != null)
        {
            ModelShowCtrl.ModelCamera.enabled = false;
        }
    }

    public void OpenModelCamera()
    {
        if (ModelShowCtrl.ModelCamera != null)
        {
            ModelShowCtrl.ModelCamera.enabled = true;
        }
    }

    public void SetUpPike(int i, bool isUp)
    {
        if (UpOrDorp[i] != null)
        {
            if (isUp)
            { UpOrDorp[i].spriteName = UpName; }
            else
            { UpOrDorp[i].spriteName = DropName; }

            UpOrDorp[i].gameObject.SetActive(true);
        }

    }

    public void closePick(int i)
    {
        UpOrDorp[i].gameObject.SetActive(false);
    }

    public ItemData PkSetUpPike(ItemData lastID)
    {
        return lastID;
    }

    void Start()
    {
    }

    /// <summary>
    /// Removes the role created in CreateEmptyActor. The role is found by the same type and
    /// RoleName.
    /// </summary>
    void OnDestroy()
    {
        RoleCreation.RoleManager.Instance.RemoveRole(RoleType.ClothesDisplay, RoleName);
    }

}
