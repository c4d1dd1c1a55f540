/*
 * Hides the menu's game object, logging that closing has ended.
 */
using UnityEngine;

public class MenuAnimCtrl : MonoBehaviour
{
    public MenuAnimCtrl()
    { }
    public void SetMenuPush()
    {
        gameObject.SetActive(false);
        Logger.Log("Close End");
    }

}
