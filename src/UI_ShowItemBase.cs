/*
 * Base for item cells that show a name and icon from ItemData and open the item detail after a
 * long press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ShowItemBase : MonoBehaviour
{
    [SerializeField]
    protected UILabel name;
    [SerializeField]
    protected UISprite icon;

    protected Transform DetailParentTrans { get; set; }

    private int itemid { get; set; }

    protected virtual void InitItem(ItemData itdata)
    {
        name.text = itdata.name;
        icon.atlas = itdata.atlas;
        icon.spriteName = itdata.icoName;
        // InitItem must run before a long press, because the detail is opened for this id.
        itemid = itdata.id;
    }

    public void OnItemPress()
    {
        // The coroutine is started by name so OnItemRelease can stop it by the same name.
        // Releasing before 1.2 s cancels the detail.
        StartCoroutine("PressTimekeeping");
    }

    public void OnItemRelease()
    {
        StopCoroutine("PressTimekeeping");
    }

    protected virtual IEnumerator PressTimekeeping()
    {
        if (DetailParentTrans == null)
        {
            yield break;
        } 
        yield return new WaitForSeconds(1.2f);
        DetailController.ShowItemDetail(itemid, new string[0]);
    }

    public virtual void OnItemClick()
    {
    }
}
