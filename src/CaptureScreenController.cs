/*
 * Plays grouped NGUI tweens around a screenshot, renders a camera into an image, shows it and
 * saves it as a PNG. TakeCapScreenShot builds the tween groups on first use and plays the first
 * entry of m_PlayOrderlist. When that group's first tweener finishes, the callback advances
 * m_CurrentTweenId and starts the CaptureScreenShot coroutine. The coroutine pauses any running
 * scenario and captures and writes the file, and ShowScreenPicture hands over to PlayCaptureAnim,
 * which plays the remaining entries one after another through the same finish-callback chain.
 * After the last entry a confirmation tip appears, and confirming it runs RevertCapScreenShot to
 * reset the tweeners, the index and the scenario pause and to hide the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CaptureScreenController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CapturePart;
    [SerializeField]
    private UITexture m_CaptureTexture;
    [SerializeField]
    private UIRoot m_ParentUiroot;
    /// <summary>
    /// Index into m_PlayOrderlist of the step being played. It only grows during a capture, and
    /// InitData and RevertCapScreenShot set it back to 0.
    /// </summary>
    private int m_CurrentTweenId;
    /// <summary>
    /// Finish callback currently attached to the first tweener of the playing group. Each callback
    /// removes itself before the next one is created.
    /// </summary>
    private EventDelegate m_MiddleEventDel;
    /// <summary>
    /// Guards InitStatus so tweeners are collected into m_TweenerDir once, whichever of Start and
    /// TakeCapScreenShot runs first. A second pass would add every tweener to its group again.
    /// </summary>
    private bool m_Initialized;

    [SerializeField]
    private Dictionary<int, List<UITweener>> m_TweenerDir = new Dictionary<int, List<UITweener>>();//交互组动画播放集合类
    [SerializeField]
    private List<Transform> m_AllTweenTransform = new List<Transform>();//存储所有交互Tween的位置
    [SerializeField]
    private List<PlayTweenStruct> m_PlayOrderlist = new List<PlayTweenStruct>();//每个交互组的id和其是往前播放还是先后播放。如是从左到又先是往后播放即设为False，再由左到右播放即为True

    void Start()
    {
        // Starts hidden. If TakeCapScreenShot has already initialised the state, nothing is done here.
        if (m_Initialized) { return; }
        m_Initialized = true;
        gameObject.SetActive(false);
        InitStatus();
        InitData();
    }

    [System.Serializable]
    public struct PlayTweenStruct
    {
        public int id;
        public bool isplayforward;
    }

    //state
    private void InitStatus()
    {
        m_CapturePart.SetActive(false);

        // Groups every UITweener under the listed transforms by tweenGroup, in list order, so
        // index 0 of each group is the first matching tweener of the earliest transform. Disabling
        // them keeps them still until a group is started.
        for (int i = 0; i < m_AllTweenTransform.Count; i++)
        {
            var tweener = m_AllTweenTransform[i].GetComponents<UITweener>();
            foreach (var t in tweener)
            {
                if (!m_TweenerDir.ContainsKey(t.tweenGroup))
                {
                    m_TweenerDir.Add(t.tweenGroup, new List<UITweener>());
                }
                m_TweenerDir[t.tweenGroup].Add(t);
                t.enabled = false;
            }
        }
    }

    //data  
    private void InitData()
    {
        m_CurrentTweenId = 0;
    }

    /// <summary>
    /// 截屏
    /// </summary>
    public void TakeCapScreenShot(Camera mTargetCamera, string mFileSaveName)
    {
        if (!m_Initialized)
        {
            m_Initialized = true;
            InitStatus();
            InitData();
        }
        // The capture area spans the UIRoot's manualWidth by activeHeight from the origin. The
        // same rect sizes the render texture and the read region.
        Rect mTargetRect = new Rect(0f, 0f, m_ParentUiroot.manualWidth, m_ParentUiroot.activeHeight);
        // Requires a non-empty m_PlayOrderlist whose first id is a key of m_TweenerDir, because
        // the callback lookups index both directly.
        PlayTweenByGroupID(m_PlayOrderlist[m_CurrentTweenId]);
        m_MiddleEventDel = new EventDelegate(() =>
        {
            // When this runs the index still points at the opening entry, so the matching tweener
            // drops the callback before the index moves on and the capture starts.
            m_TweenerDir[m_PlayOrderlist[m_CurrentTweenId].id][0].RemoveOnFinished(m_MiddleEventDel);
            ++m_CurrentTweenId;
            StartCoroutine(CaptureScreenShot(mTargetCamera, mTargetRect, mFileSaveName));
        });
        m_TweenerDir[m_PlayOrderlist[m_CurrentTweenId].id][0].SetOnFinished(m_MiddleEventDel);
        // Tweens only update, and StartCoroutine only works, on an active GameObject, so the
        // capture chain depends on this activation.
        gameObject.SetActive(true);//保证Start方法被执行
    }

    /// <summary>
    /// 截屏
    /// </summary>
    private IEnumerator CaptureScreenShot(Camera targetCamera, Rect mTargetRect, string mFileSaveName)
    {
        // Capturing after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();

        if (targetCamera == null)
        {
            yield break;
        }

        //处于剧情流程中截屏
        if (ScenarioController.Instance != null)
        {
            // The scenario stays paused through the remaining animations and the confirmation tip.
            // Only RevertCapScreenShot resumes it.
            ScenarioController.Instance.ScenarioPause(true);
        }

        //create texture
        RenderTexture mRendertexture = new RenderTexture((int)mTargetRect.width, (int)mTargetRect.height, 24);
        //render texture for target camera
        targetCamera.targetTexture = mRendertexture;
        targetCamera.Render();

        // ReadPixels copies from the active RenderTexture, so the camera output is made active
        // first. The 24-bit RGB texture has no alpha and no mipmaps.
        RenderTexture.active = mRendertexture;
        Texture2D mTexture2d = new Texture2D((int)mTargetRect.width, (int)mTargetRect.height, TextureFormat.RGB24, false);
        //new Texture2d pixel content from screen
        mTexture2d.ReadPixels(mTargetRect, 0, 0);
        mTexture2d.Apply();
        // Display starts the rest of the animation sequence before the PNG encode and file write
        // that follow in the same frame.
        ShowScreenPicture(mTexture2d);
        //cache mTexture2d and write into png file
        byte[] mTextureBytes = mTexture2d.EncodeToPNG();
        //保存至相应路径下
        File.WriteAllBytes(GameFileUtil.GetFilePath(GameFileType.CapturePicture, mFileSaveName, GameFileUseType.CreatePathWrite), mTextureBytes);
        Logger.Log("保存图片路径为 ：" + GameFileUtil.GetFilePath(GameFileType.CapturePicture, mFileSaveName, GameFileUseType.CreatePathWrite));
        // Clearing the camera target and the active texture returns both the camera and later
        // pixel reads to the screen.
        targetCamera.targetTexture = null;
        RenderTexture.active = null;
        mRendertexture = null;
    }

    /// <summary>
    /// 显示截屏图片
    /// </summary>
    /// <param name="mTexture2d"></param>
    private void ShowScreenPicture(Texture2D mTexture2d)
    {
        m_CapturePart.SetActive(true);
        m_CaptureTexture.mainTexture = mTexture2d;
        m_CaptureTexture.MakePixelPerfect();
        PlayCaptureAnim();
    }

    /// <summary>
    /// 播放截屏动画效果
    /// </summary>
    private void PlayCaptureAnim()
    {
        // Example with three entries: entry 0 played before the capture, so this plays entry 1 and
        // then entry 2 from its finish callback. When the index reaches 3, the success tip is
        // shown instead.
        if (m_CurrentTweenId < m_PlayOrderlist.Count)
        {

            PlayTweenStruct mTweenstruct = m_PlayOrderlist[m_CurrentTweenId];
            m_MiddleEventDel = new EventDelegate(() =>
            {
                m_TweenerDir[mTweenstruct.id][0].RemoveOnFinished(m_MiddleEventDel);
                ++m_CurrentTweenId;
                PlayCaptureAnim();
            });
            m_TweenerDir[mTweenstruct.id][0].SetOnFinished(m_MiddleEventDel);
            // Unlike the opening step, here the callback is attached before the group starts
            // playing.
            PlayTweenByGroupID(m_PlayOrderlist[m_CurrentTweenId]);
        }
        else
        {
            TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("CaptureScreenSuccess"), () =>
            {
                RevertCapScreenShot();
            }
           , null, true);
        }
    }

    /// <summary>
    /// 恢复截屏相关显示状态
    /// </summary>
    private void RevertCapScreenShot()
    {
        //处于剧情流程中截屏
        if (ScenarioController.Instance != null)
        {
            ScenarioController.Instance.ScenarioPause(false);
        }

        m_CapturePart.SetActive(false);
        // Every tweener in every group, including groups not in the play order, returns to its
        // start so the next capture begins from the initial pose.
        foreach (var mTweenerDirValues in m_TweenerDir.Values)
        {
            for (int i = 0; i < mTweenerDirValues.Count; i++)
            {
                mTweenerDirValues[i].ResetToBeginning();
            }

        }
        m_CurrentTweenId = 0;
        gameObject.SetActive(false);
    }

    private void PlayTweenByGroupID(PlayTweenStruct mTweenstruct)
    {
        List<UITweener> mTweens;
        // An id with no collected tweeners plays nothing. isplayforward picks PlayForward or
        // PlayReverse for every tweener in the group.
        if (!m_TweenerDir.TryGetValue(mTweenstruct.id, out mTweens)) { return; }
        for (int i = 0; i < mTweens.Count; i++)
        {
            if (mTweenstruct.isplayforward)
            {
                mTweens[i].PlayForward();
            }
            else
            {
                mTweens[i].PlayReverse();
            }
        }
    }

}
