/*
 * Switches between the show camera and the PK camera so that at most one is active; SetCamera
 * turns both off and then enables the one isMatch selects.
 */
using UnityEngine;

public class Match3DCameraController : MonoBehaviour
{
    //节目自动展示的相机
    public GameObject MatchingCamera;
    //PK时使用的相机
    public GameObject PKCamera;

    public void HideAll()
    {
        if (MatchingCamera)
            MatchingCamera.SetActive(false);
        if (PKCamera)
            PKCamera.SetActive(false);
    }

    public void SetCamera(bool isMatch)
    {
        HideAll();
        if (isMatch)
        {
            if (MatchingCamera)
                MatchingCamera.SetActive(true);
        }
        else
        {
            if (PKCamera)
                PKCamera.SetActive(true);
        }
    }
}
