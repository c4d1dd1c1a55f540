using UnityEngine;

/// <summary>
/// The guide's overlay (prefab UI_NoviceGuide): a mask that blocks the game's input, the ring and
/// finger that point at the step's target, the tips boxes by NoviceTips.TipsPos, and the naming
/// view of the first guide.
/// </summary>
public class NoviceGuideController : MonoBehaviour
{
    public Camera GuideCamera;
    public GameObject Mask;
    public GameObject Ring;
    public GameObject Finger;
    public GameObject[] TipsBoxes;
    public UILabel[] TipsLabels;
    public UI_GuideNamed NamedView;
    /// <summary>
    /// Set by the running step that waits for a click on the mask.
    /// </summary>
    public System.Action MaskClicked;
    private bool m_BlockEvents;

    // The guide's steps span scene changes; NoviceMgr.Destroy removes the overlay.
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public bool BlockEvents
    {
        get { return m_BlockEvents; }
        set
        {
            m_BlockEvents = value;
            Mask.SetActive(value);
        }
    }

    public void SetCameraDepth(int depth)
    {
        GuideCamera.depth = depth;
    }

    public void StartGuide(AbsGuideState state)
    {
        ClearPrevGuide();
        NoviceStep step = state.GuideInfo;
        NoviceOperation op = step.Operation;
        if (op != null)
        {
            Ring.SetActive(op.ShowRing);
            Ring.transform.localPosition = op.RingPosition;
            Finger.SetActive(op.ShowFinger);
            Finger.transform.localPosition = op.FingerPosition;
            Finger.transform.localRotation = Quaternion.Euler(op.FingerRotation);
        }
        NoviceTips tips = step.Tips;
        if (tips != null && tips.TipsPos >= 0 && tips.TipsPos < TipsBoxes.Length)
        {
            TipsBoxes[tips.TipsPos].SetActive(true);
            TipsLabels[tips.TipsPos].text = tips.Tips;
            if (!string.IsNullOrEmpty(tips.VoiceName))
            {
                AudioController.Instance.PlayVoice(tips.VoiceName);
            }
        }
    }

    public void ClearPrevGuide()
    {
        Ring.SetActive(false);
        Finger.SetActive(false);
        foreach (GameObject box in TipsBoxes)
        {
            box.SetActive(false);
        }
    }

    public void OnMaskClick()
    {
        if (MaskClicked != null)
        {
            MaskClicked();
        }
    }

    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
}
