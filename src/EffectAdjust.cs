/*
 * Sizes and centres this object to cover the view of the orthographic camera at "/EffectCamera".
 */
using UnityEngine;

internal class EffectAdjust : MonoBehaviour
{
	// Use this for initialization
	private void Start()
    {
        GameObject camObj = UnityEngine.GameObject.Find("/EffectCamera");
        if(camObj == null)
        {
            return;
        }
        Camera cam = camObj.GetComponent<Camera>();

        float halfFov = cam.orthographicSize;
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // Example: orthographic size 5 on a 1920x1080 screen gives height 1 and width about 1.78.
        float height = 2 * halfFov / 10;
        float width = screenWidth / screenHeight * height * 1f;

        transform.localScale = new Vector3(width, 0, height);
        // Only X and Y follow the camera; this object's own Z is kept.
        transform.localPosition = new Vector3(camObj.transform.localPosition.x, camObj.transform.localPosition.y, transform.localPosition.z);
	}
}
