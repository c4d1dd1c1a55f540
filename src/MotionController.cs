/*
 * Plays body and face Animator states for a character from a MotionData group, chosen by scene or
 * passed in directly. Initialization loads the group's animator controllers, records their names
 * so OnDestroy can unload them, and enters Idle with the idle countdown running. PlayMotion,
 * PlayAnim and PlayDressUpMotion switch to Action and start a clip. Update watches the body
 * animator and, once a non-looping clip passes 90 percent, crossfades back to Stand and returns to
 * Idle. In Idle, after DelayTime seconds, a random idle clip plays and is returned to Stand in the
 * same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotionController : MonoBehaviour
{
    public Animator mBodyAnim;
    public Animator mFaceAnim;

    [SerializeField]
    private MotionDB mMotionDB;

    #region 动作数据相关
    /// <summary>
    /// Grows only while isDelay is set, and is reset to 0 when an idle clip starts or StopIdle
    /// runs.
    /// </summary>
    private float mTimeDelta;//空闲时间统计  单位：秒
    /// <summary>
    /// With the default of 5, an idle plays on the first frame on which the accumulated time
    /// reaches 5 seconds.
    /// </summary>
    public float DelayTime = 5;//空闲延时时间  单位：秒 Time.deltaTime 以秒为单位

    private bool isDelay = false;//空闲动作延时  true == 开始计时 false == 不计时
    #endregion

    //当前动作组
    private MotionData mCurMotionData;

    //动作组状态
    private bool isPlaying = false;//动画播放状态 在动画状态机完成之前是播放的 动画都在播放过程中
    /// <summary>
    /// When true, Update never returns the body to Stand after the current clip.
    /// </summary>
    private bool isLoop = false;//动画是否循环播放 默认不循环播放
    private MotionState mState;
    protected enum MotionState
    {
        Idle,//闲置
        Action,//动作
    }

    /// <summary>
    /// Passed to every CrossFade here; Animator.CrossFade reads it as a fraction of the target
    /// state's length.
    /// </summary>
    [SerializeField]
    private float DEFAULT_TRANSITION_LEN = 0.2f;
    //默认的面部表情
    public string DefaultExpctionName = "GirlFace";

    /// <summary>
    /// param scene is temporarily 
    /// </summary>
    /// <param name="scene"></param>
    public void Initialize(GameScene scene)
    {
        SetCurMotion(scene);
    }

    /// <summary>
    /// use for assemble player
    /// </summary>
    public void Initialize(MotionData motionData)
    {
        // mMotionDB is not refreshed on this path, so PlayDressUpMotion relies on the serialized
        // or previously set database.
        mCurMotionData = motionData;
        InitAnimResources();
    }

    public void Reset()
    {
        // After this, PlayIdle and PlayMotion do nothing until a new group is set, and StopIdle
        // snaps both animators to Stand.
        mCurMotionData = null;
        StopIdle();
    }


    //设置当前对象的动作
    public void SetCurMotion(GameScene scene)
    {
        mMotionDB = MotionDB.Instance;
        if (mMotionDB != null)
        {
            mCurMotionData = mMotionDB.GetMotionDataByScene(scene);
            // Falls back to the Hall group; if that is also missing, InitAnimResources returns
            // without loading anything.
            if (mCurMotionData == null)
            {
                //设置一个默认值
                mCurMotionData = mMotionDB.GetMotionDataByScene(GameScene.Hall);
            }
            InitAnimResources();
        }
    }

    private void InitAnimResources()
    {
        if (mCurMotionData == null)
        {
            return;
        }

        if (mFaceAnim)
        {
            // Uses DefaultExpctionName when the group names no face controller.
            string faceAnimCtrlName = !string.IsNullOrEmpty(mCurMotionData.FaceAnimationCtrol)
                ? mCurMotionData.FaceAnimationCtrol : DefaultExpctionName;
            var ctrl = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, faceAnimCtrlName);
            // The name is recorded even if loading fails, and repeated initialization records it
            // again; OnDestroy unloads one entry per recorded name.
            loadedAniCtrlNames.Add(faceAnimCtrlName);
            if (ctrl)
            {
                mFaceAnim.runtimeAnimatorController = ctrl;
            }
        }

        if (mBodyAnim)
        {
            var ctrl = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, mCurMotionData.AnimationCtrol);
            loadedAniCtrlNames.Add(mCurMotionData.AnimationCtrol);
            if (ctrl)
            {
                mBodyAnim.runtimeAnimatorController = ctrl;
            }
            // The Idle state and the countdown are only set up when a body animator exists.
            mState = MotionState.Idle;
            isDelay = true;
        }
    }

    private List<string> loadedAniCtrlNames = new List<string>();

    //设置当前对象的动作 --留待 看到主cs的时候使用
    public void SetCurMotionDebug(GameScene scene)
    {
        mMotionDB = MotionDB.Instance;
        if (mMotionDB != null)
        {
            // Unlike SetCurMotion, there is no Hall fallback and the face controller is not
            // loaded.
            mCurMotionData = mMotionDB.GetMotionDataByScene(scene);
            if (mCurMotionData == null)
            {
                return;
            }
            if (mBodyAnim)
            {
                var ctrl = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, mCurMotionData.AnimationCtrol);
                loadedAniCtrlNames.Add(mCurMotionData.AnimationCtrol);
                if (ctrl)
                {
                    mBodyAnim.runtimeAnimatorController = ctrl;
                }
                mState = MotionState.Idle;
                isDelay = true;
            }
        }
    }

    //播放idle
    public void PlayIdle()
    {
        if( mCurMotionData != null && mCurMotionData.Idles.Count > 0)
        {
            // The int overload of Random.Range excludes the maximum, so with 3 idles ran is 0, 1
            // or 2.
            int ran = Random.Range(0, mCurMotionData.Idles.Count);
            if (mBodyAnim && !string.IsNullOrEmpty(mCurMotionData.Idles[ran].BodyAnimName))
            {
				//bug-fix: Could not produce class member for element
				try{			
					mBodyAnim.CrossFade(mCurMotionData.Idles[ran].BodyAnimName, DEFAULT_TRANSITION_LEN);
				} catch (System.Exception e) {
					// A failed crossfade is only logged, with the object name and the exception
					// message; isPlaying is still set below.
					Logger.LogWarning(transform.name);
					Logger.LogWarning(string.Format("Play Animation {0} failed.{1}", mCurMotionData.Idles[ran].BodyAnimName, e.Message));
				}
                // isPlaying lets Update return to Stand at 90 percent, and clearing isLoop keeps
                // idle clips from holding.
                isPlaying = true;
                isLoop = false;

            }
            if (mFaceAnim && !string.IsNullOrEmpty(mCurMotionData.Idles[ran].FaceAnimName))
            {
                mFaceAnim.CrossFade(mCurMotionData.Idles[ran].FaceAnimName, DEFAULT_TRANSITION_LEN);
            }
        }

    }

    //开始播放动作
    public void StopIdle()
    {
        // Stops the countdown; the state only returns to Idle when Update sees a non-looping body
        // clip end or when resources are initialized again.
        mState = MotionState.Action;
        isDelay = false;
        mTimeDelta = 0;

        //移除refreshlab的延时动作
        isPlaying = false;
        isLoop = false;

        PlayStand(true);
    }


    //回调Stand意味着动作播放结束
    public void PlayStand(bool isImmediately = false)
    {
        if (mBodyAnim && mFaceAnim)
        {
            // Both animators are required; if either is missing, neither is changed.
            if(isImmediately)
            {
                // Play switches instantly, while the other branch blends over
                // DEFAULT_TRANSITION_LEN.
                mBodyAnim.Play("Stand");
                mFaceAnim.Play("Normal");
            }
            else
            {
                mBodyAnim.CrossFade("Stand", DEFAULT_TRANSITION_LEN);
                mFaceAnim.CrossFade("Normal", DEFAULT_TRANSITION_LEN);
            }
        }
    }

    // 播放动作
    // 动作的目标完成之后停止播放
    public void PlayMotion(string motion,bool isImmediately = true)
    {
        PlayMotion(motion, isImmediately , false);
    }

    // 播放动作
    // 动作结束之后 能否继续动作
    // isLoop : 动作播放到最后一帧的时候是否继续播放动作
    public void PlayMotion(string motion, bool isImmediately, bool isLoop)
    {
        if (mCurMotionData != null)
        {
            // The state becomes Action even when no clip is found for the name, which pauses the
            // idle countdown.
            mState = MotionState.Action;
            var anim = mCurMotionData.GetAnimDataByName(motion);//动作类型名称
            PlayAnim(isImmediately, isLoop, anim);
        }
    }

    public void PlayAnim(bool isImmediately, bool isLoop, AnimData ad)
    {
        if (ad != null)
        {
            // Resets the counters and snaps to Stand before starting the requested clip.
            StopIdle();
            if (!string.IsNullOrEmpty(ad.BodyAnimName) && mBodyAnim)
            {
                if (isImmediately)
                {
                    mBodyAnim.Play(ad.BodyAnimName);
                }
                else
                {
                    mBodyAnim.CrossFade(ad.BodyAnimName, DEFAULT_TRANSITION_LEN);
                }
                // These are only set when a body clip starts; a face-only AnimData leaves
                // isPlaying false, so Update will not return to Idle afterwards.
                isPlaying = true;
                this.isLoop = isLoop;
            }

            if (!string.IsNullOrEmpty(ad.FaceAnimName) && mFaceAnim)
            {
                if(isImmediately)
                {
                    mFaceAnim.Play(ad.FaceAnimName);
                }
                else
                {
                    mFaceAnim.CrossFade(ad.FaceAnimName, DEFAULT_TRANSITION_LEN);
                }
            }
        }
    }

    //捏脸的时候播放不同部位的动画
    public void PlayDressUpMotion(ItemType itemType)
    {
        if (mMotionDB != null)
        {
            // Dress-up clips always crossfade and never loop.
            var data = mMotionDB.GetFittingMotion(itemType);
            if (data != null && data.MotionGroup != null)
                PlayAnim(false, false, data.MotionGroup);
        }
    }


    private void Update()
    {
        if (isPlaying)
        {
            var curinfo = mBodyAnim.GetCurrentAnimatorStateInfo(0);
            //动画播放的时间 长度已经达到90% 根据当前动作的播放状态 决定下一个轮回的动作状态
            if (!curinfo.IsName("Stand") && curinfo.normalizedTime >= 0.9f && !isLoop)
            {
                // Restarts the idle countdown that StopIdle or the previous idle had cleared.
                isDelay = true;
                isPlaying = false;
                PlayStand();
                mState = MotionState.Idle;
            }
        }

        //空闲动作的时候倒计时 启动idle
        if (mState == MotionState.Idle)
        {
            if (isDelay)
            {
                // Time.deltaTime is in seconds, matching the unit of DelayTime.
                mTimeDelta += Time.deltaTime;
                if (mTimeDelta >= DelayTime)
                {
                    isDelay = false;
                    mTimeDelta = 0;
                    PlayIdle();
                }
            }
        }
    }

    void OnDestroy()
    {
        // Releases each controller name recorded by the load paths.
        for (int i = 0; i < loadedAniCtrlNames.Count; i++)
        {
            ResourceMgr.UnloadAsset(AssetManage.AssetType.AnimeCtrl, loadedAniCtrlNames[i]);
        }
    }
}
