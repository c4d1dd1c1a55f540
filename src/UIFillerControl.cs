/*
 * Sizes and places border sprites that cover the space left over when the screen aspect differs
 * from the UIRoot's manual design size. Side borders are used when the screen is relatively wider,
 * and top and bottom borders when it is taller. Each method activates only the pair it has just
 * positioned.
 */
using UnityEngine;

public class UIFillerControl : MonoBehaviour {

    public UISprite LeftBorder;
    public UISprite RightBorder;
    public UISprite TopBorder;
    public UISprite BottomBorder;


    public void ShowVerticalBorder(UIRoot Root, float aspect)
    {
        // Example: with a 1280x720 design and aspect 2.0, 720*2 = 1440 and (1440-1280)/2 = 80
        // units of border per side.
        float widthDelta = (Root.manualHeight * aspect - Root.manualWidth) / 2;

        LeftBorder.width = (int)widthDelta;
        LeftBorder.height = Root.manualHeight;
        // Continuing the example, -(1280+80)/2+1 = -679. That centres the border 40 units past the
        // design edge at -640, moved one unit inward so it overlaps the content.
        LeftBorder.transform.localPosition = new Vector3(-(Root.manualWidth + widthDelta) / 2 + 1, 0, 0);
        LeftBorder.transform.localRotation = Quaternion.Euler(Vector3.zero);

        RightBorder.width = (int)widthDelta;
        RightBorder.height = Root.manualHeight;
        RightBorder.transform.localPosition = new Vector3((Root.manualWidth + widthDelta) / 2 - 1, 0, 0);
        // The 180 degree rotation mirrors the left border's sprite onto the right side.
        RightBorder.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));

        TopBorder.gameObject.SetActive(false);
        BottomBorder.gameObject.SetActive(false);
        LeftBorder.gameObject.SetActive(true);
        RightBorder.gameObject.SetActive(true);
    }

    public void ShowHorizontalBorder(UIRoot Root, float aspect)
    {
        // Example: with a 1280x720 design and aspect 1.5, 1280/1.5 ≈ 853.3, so each border is
        // (853.3-720)/2 ≈ 66.7, which the int cast truncates to 66.
        float heigthDelta = (Root.manualWidth / aspect - Root.manualHeight) / 2;

        BottomBorder.width = (int)heigthDelta;
        // These sprites are rotated by 90 degrees, so their width runs vertically and their height
        // spans the root's full width.
        BottomBorder.height = Root.manualWidth;
        BottomBorder.transform.localPosition = new Vector3(0, -(Root.manualHeight + heigthDelta) / 2 + 1, 0);
        BottomBorder.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

        TopBorder.width = (int)heigthDelta;
        TopBorder.height = Root.manualWidth;
        TopBorder.transform.localPosition = new Vector3(0, (Root.manualHeight + heigthDelta) / 2 - 1, 0);
        TopBorder.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));

        TopBorder.gameObject.SetActive(true);
        BottomBorder.gameObject.SetActive(true);
        LeftBorder.gameObject.SetActive(false);
        RightBorder.gameObject.SetActive(false);

    }
}
