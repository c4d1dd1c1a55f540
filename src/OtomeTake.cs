/*
 * Data model and playback logic for a frame-based cutscene timeline. An OtomeTake holds a visible
 * frame window, a selection and a list of OtomeTrack objects, each bound to a scene GameObject by
 * reference and by name. A track's type decides its content: position and orientation tracks drive
 * OtomeCurveClip curves, animator tracks hold OtomeAction entries with start and end frames played
 * on an Animator, and effect tracks start a particle effect over a frame range. Frames convert to
 * seconds as (frame - 1) / frameRate, so frame 1 is time 0. Changing the rate through the take
 * rescales every track's content from its old rate before the new rate is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;


/// <summary>
/// Serializable, so Unity's serializer saves its public fields, tracks and pools.
/// </summary>
[System.Serializable]
public class OtomeTake 
{
    public int startFrame = 0;

    /// <summary>
    /// Width of the visible window, used only when selectFrame has to move it. With 50, selecting
    /// frame 120 outside the window gives startFrame 120 and endFrame 169.
    /// </summary>
    public int numFramesToRender = 0;

    public float frameRate = 5;

    public int numFrames = 500;

    public int endFrame = 100;

    public List<OtomeTrack> tracks = new List<OtomeTrack>();

	public CutSceneEventPool eventData = new CutSceneEventPool();

    public InterruptPool interruptMessagePool = new InterruptPool();

    /// <summary>
    /// -1 in either field means nothing is selected.
    /// </summary>
    public int selectedFrame = -1;

    public int selectedTrack = -1;

    /// <summary>
    /// If selectedTrack points past the end of the list, the getter decrements it and retries, so
    /// reading it also clamps the stored selection to the last track. With an empty list it walks
    /// down to -1 and returns null.
    /// </summary>
    public OtomeTrack currentTrack
    {
        get
        {
            if(selectedTrack>-1 && selectedTrack < tracks.Count)
            {
                return tracks[selectedTrack];
            }
            else if(selectedTrack > -1)
            {
                selectedTrack--;
                return currentTrack;
            }
            else
            {
                return null;
            }            
        }
    }

    /// <summary>
    /// The window moves only when the frame falls outside startFrame..endFrame, and then it starts
    /// at that frame. The track selection is set in every case.
    /// </summary>
    public void selectFrame(int track, int frame)
    {
        selectedFrame = frame;
        if (selectedFrame < startFrame || selectedFrame > endFrame)
        {
            startFrame = selectedFrame;
            endFrame = startFrame + numFramesToRender - 1;
        }
        selectedTrack = track;
    }

    /// <summary>
    /// Same window rule as the two-argument overload, but the selected track is left unchanged.
    /// </summary>
    public void selectFrame(int frame)
    {
        selectedFrame = frame;

        if (selectedFrame < startFrame || selectedFrame > endFrame)
        {
            startFrame = selectedFrame;
            endFrame = startFrame + numFramesToRender - 1;
        }
    }

    /// <summary>
    /// addTrack already selects the new track. The single empty curve clip gets its parentTrack set
    /// before it is added.
    /// </summary>
    public void addTranslationTrack(GameObject object_window,OtomeTrack.TrackType type)
    {        
        OtomeTrack t = addTrack(type,object_window);
        OtomeCurveClip clip = new OtomeCurveClip();
        clip.parentTrack = t;
        t.clips.Add(clip);
    }

    /// <summary>
    /// The take's frame rate is copied so the track's frame-to-time maths agree with the take. The
    /// name is stored as well as the reference because playback looks the object up by name when
    /// the reference is missing. The new track becomes the selected one.
    /// </summary>
    private OtomeTrack addTrack(OtomeTrack.TrackType type, GameObject object_window)
    {
        if (tracks == null)
        {
            tracks = new List<OtomeTrack>();
        }

      
        OtomeTrack t = new OtomeTrack();
       
        t.frameRate = frameRate;
        t.type = type;

        t.gameObjectName = object_window.name;
        t.gameobject = object_window;

        tracks.Add(t);

        selectedTrack = tracks.Count -1;

        return t;
    }


    /// <summary>
    /// Out-of-range indices are ignored. selectedTrack is not adjusted here; the currentTrack
    /// getter clamps it on its next read.
    /// </summary>
    public void deleteTrack(int i,string path)
    {
        if (i > -1 && i < tracks.Count)
        {
            tracks.RemoveAt(i);
        }
    }
    
    /// <summary>
    /// Setting the start first keeps the default length, so a new effect track spans frames 1..10.
    /// </summary>
    public void addEffectTrack(GameObject object_window,OtomeTrack.TrackType type)
    {
        OtomeTrack t = addTrack(type, object_window);
        t.effect_startFrame = 1;
        t.effect_endFrame = 10;
    }

    /// <summary>
    /// The take stores the new rate, and each track converts its own content from its previous
    /// rate.
    /// </summary>
    public void refreshFrameRate(int framerate)
    {
        this.frameRate = framerate;
        foreach(var item in tracks)
        {
            item.refreshFrameRate(framerate);
        }
    }
}

/// <summary>
/// Implements the serialization callback so clips can be relinked to this track after loading.
/// </summary>
[System.Serializable]
public class OtomeTrack : ISerializationCallbackReceiver
{
    public int frame_total;

    public string gameObjectName;

    /// <summary>
    /// One index is shared by the clip list and the action list. isClipIndexValid and getSelectClip
    /// check it against clips; currentAction and the neighbour getters check it against actions.
    /// </summary>
    public int selectindex;

    public List<Otomekey> keys = new List<Otomekey>();

    /// <summary>
    /// Frames per second for this track. refreshFrameRate reads it as the old rate before
    /// overwriting it.
    /// </summary>
    public float frameRate = 5;

    public bool foldout = true;

    public enum TrackType
    {
        position = 0,
        orentation = 1,
        animator_body = 2,
        animator_face = 3,
        effect = 4,
    }

    public EffectType effectType;

    public Vector3 effectposition;

    public Vector3 effectrotation;

    public GameObject gameobject;

    public TrackType type;


    //animator
    public string animatorControllerName;
    public bool isApplyRotate = true;

    public float length = 1;   

    //effect
    public bool hasStartEffect = false;

    /// <summary>
    /// Effect range in frames. It is edited through effect_startFrame and effect_endFrame, which
    /// enforce its limits.
    /// </summary>
    public int startframe = 1;

    public int endframe = 10;

   
    public List<OtomeCurveClip> clips = new List<OtomeCurveClip>();

    public List<OtomeAction> actions = new List<OtomeAction>();

    public RuntimeAnimatorController controller;
    public void setIndex(int i)
    {
        this.selectindex = i;
    }

    public int getIndex()
    {
        return selectindex;
    }
    public void addAnimationClip(AnimationClip animationClip)
    {
        addAction(animationClip);
    }


    public OtomeAction currentAction
    {
        get
        {
            if(getIndex() == -1 || getIndex() >= actions.Count)
            {
                return null;
            }
            return actions[getIndex()];
        }
    }    

    /// <summary>
    /// The new action starts at the previous action's endframe, or at 1 for the first. Its length
    /// is the clip length times frameRate, rounded up. At 5 fps, a 2.1 s clip after an action
    /// ending at 11 gets start 11, end 22 and framenum 11.
    /// </summary>
    private void addAction(AnimationClip animationClip)
    {
        OtomeAction action = new OtomeAction();
        action.animationclipName = animationClip.name;
        int startframe = 1;
        if (actions.Count > 0)
        {
            startframe = actions[actions.Count - 1].endframe;
        }
        else
        {
            startframe = 1;
        }
        action.startframe = startframe;
        action.endframe = startframe + Mathf.CeilToInt(animationClip.length * this.frameRate);
        action.framenum = action.endframe - action.startframe;

        actions.Add(action);
    }
    public Animator m_animator;

    public void InitPlayAnimatorInPlayMode()
    {
    }


    /// <summary>
    /// Index of the action being faded away from. While it differs from the current index, the
    /// freeze check below is skipped.
    /// </summary>
    int crossFadeIndex = 0;

    /// <summary>
    /// Index of the action last started on the Animator, or -1 before any start. InitFlag resets it
    /// for a replay.
    /// </summary>
    public int cacheIndex = -1;

    public void EvaluatesAnimator(float delta,float time,bool isInPlayModel)
    {
        // Both the bound GameObject and m_animator must be set; otherwise the method logs which
        // one is missing and returns.
        if (!gameobject || !m_animator)
        {
            if(!gameobject)
            Logger.LogError("GameObject NOT EXISTS: " + gameObjectName);
            else
            Logger.LogError("Animator not initialize before play");
            return;
        }
        if (this.actions.Count < 1)
        {
            return;
        }

        
        m_animator.speed = 1;

        int index = -1;
        // Time is converted to a frame by rounding up, so 1.3 s at 5 fps is frame 7.
        int frame = Mathf.CeilToInt(time * frameRate);
        // At most one step forward per call: index moves to the next action once the frame reaches
        // its startframe. With cacheIndex -1, this tests action 0.
        if (cacheIndex < actions.Count -1 && (frame >= actions[cacheIndex + 1].startframe))
        {
            index = cacheIndex + 1;
        }
        else
        {
            index = cacheIndex;
        }

        if (cacheIndex < actions.Count - 1 && index > cacheIndex)
        {
            // The first action plays from its beginning. Update(0) applies its pose immediately.
            if (index == 0)
            {
                m_animator.Play(actions[0].animationclipName, 0, 0);
                m_animator.Update(0);
                m_animator.speed = 1;
                crossFadeIndex = 0;
                Logger.Log("Start Play " + actions[0].animationclipName);
                Logger.Log(Time.realtimeSinceStartup);
            }
            else
            {
                int newStartFrame = actions[index].startframe;

                Logger.Log("Start Play " + actions[index].animationclipName);
                Logger.Log( Time.realtimeSinceStartup);
                // The fade length is the overlap in seconds between the previous action's end and
                // the new start, clamped at 0. It is passed to CrossFade as a fraction of the
                // previous action's duration. At 5 fps, with a previous action of 1..11 and a new
                // start of 9, this gives 0.4 s over 2 s, a fade of 0.2.
                float crossFadeSecond = (actions[cacheIndex].endframe - newStartFrame) / frameRate;
                if (crossFadeSecond < 0)
                {
                    crossFadeSecond = 0;
                }
                float crossFadeRate = (crossFadeSecond) / ((actions[cacheIndex].endframe - actions[cacheIndex].startframe) / frameRate);
                string name = actions[index].animationclipName;
                m_animator.CrossFade(name, crossFadeRate);
                m_animator.speed = 1;

                // Set to the action being left, so the end check below waits for that action's
                // endframe.
                crossFadeIndex = cacheIndex;
            }

            cacheIndex = index;
        }


        // Outside play mode the Animator is stepped by delta directly. In play mode it advances by
        // itself, so its speed is set to delta divided by Time.deltaTime; a delta half the frame
        // time gives speed 0.5.
        if (!isInPlayModel)
        {
            m_animator.Update(delta);
        }
        else
        {
            var speed = delta / (Time.deltaTime);            
            m_animator.speed = speed;
        }


        // A normalizedTime above 1 means the state has played past its end. If no fade is pending,
        // speed 0 holds the final pose.
        var nowState = m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

        if(nowState>1 && crossFadeIndex == index )
        {
            m_animator.speed = 0;
        }

        // Once the frame reaches the end of the action being faded from, the fade counts as
        // finished and normal speed resumes.
        if (crossFadeIndex > -1 && frame >= actions[crossFadeIndex].endframe && ( nowState < 1))
        {
            crossFadeIndex = index;
            m_animator.speed = 1;
        }
    }
    

    

    //第二次播放
    public void InitFlag()
    {
        // Makes the next EvaluatesAnimator call begin again from action 0.
        cacheIndex = -1;
        crossFadeIndex = 0;
    }

   /// <summary>
   /// Returns the action just before selectindex, or null when the selection is the first action or
   /// out of range.
   /// </summary>
   public OtomeAction getLastAction()
    {
        if (getIndex() - 1 > -1 && getIndex() < actions.Count)
            return actions[getIndex() - 1];
        return null;
    }

    /// <summary>
    /// Returns the action just after selectindex, or null at the end of the list or with no
    /// selection.
    /// </summary>
    public OtomeAction getNextAction()
    {
        if (getIndex() > -1 && getIndex() + 1 < actions.Count)
            return actions[getIndex() + 1];
        return null;
    }
    
    /// <summary>
    /// A lookup with a leading slash matches only root objects by name. A clip without a curve ends
    /// the whole pass, so later clips are not applied that frame. Each clip's parentTrack is
    /// reassigned before use.
    /// </summary>
    public void playTranslate(float delta,float time)
    {
        if (!gameobject)
        {
            gameobject = GameObject.Find("/" + this.gameObjectName);
        }
        if (!gameobject)
        {
            Logger.LogWarning("NO GameObject:name " + this.gameObjectName);
            return;
        }

        for(int i=0;i<clips.Count;i++)
        {
            if (clips[i].curve == null)
            {
                Logger.LogWarning("Curve Not Set to  gameobject" + gameobject.name);
                return;
            }
            clips[i].parentTrack = this;
            if (this.type == TrackType.position)
            {
                clips[i].setPosition(gameobject, time);
            }
            else if (this.type == TrackType.orentation)
            {
                clips[i].setOrientation(gameobject, time);
            }
        }
    }
 

    /// <summary>
    /// Clips that have ended by this frame are applied only while their endframes keep rising, and
    /// the first clip still in progress turns this off, so every clip after it is applied. For
    /// clips ending at 10 and 20, frame 15 applies both: the first as finished and the second as in
    /// progress.
    /// </summary>
    public void previewTranslate(int frame)
    {
        float time = (frame - 1) / frameRate;
        
        if (!gameobject)
        {
            gameobject = GameObject.Find("/" + this.gameObjectName);
        }
        if (!gameobject)
        {
            Logger.LogWarning("NO GameObject" );
            return;
        }
        int maxFrame = 0;
        bool isFrameIsBetweenClip = true;
        for (int i = 0; i < clips.Count; i++)
        {
            if (clips[i].curve == null)
            {
                Logger.LogWarning("Curve Not Set to  gameobject" + gameobject.name);
                return;
            }
            clips[i].parentTrack = this;
            
            if (frame >= clips[i].endframe && isFrameIsBetweenClip != false)
            {
                var endframe = clips[i].endframe;
                if (endframe > maxFrame)
                {
                    maxFrame = endframe;
                    if (this.type == TrackType.position)
                    {
                        clips[i].setPositionInPreview(gameobject, time, true);
                    }
                    else if (this.type == TrackType.orentation)
                    {
                        clips[i].setOrientationInPreview(gameobject, time, true);
                    }   
                }
            }
            else
            {
                isFrameIsBetweenClip = false;
                if (this.type == TrackType.position)
                {
                    clips[i].setPositionInPreview(gameobject, time, true);
                }
                else if (this.type == TrackType.orentation)
                {
                    clips[i].setOrientationInPreview(gameobject, time, true);
                }
            }
        }
    }
    



    public void setLength(float val)
    {
        this.length = val;
    }
    /// <summary>
    /// Moves the range without changing its length and clamps the start to at least 1. A range of
    /// 3..8 set to 0 becomes 1..6.
    /// </summary>
    public int effect_startFrame
    {
        get
        {
            return startframe;
        }
        set
        {
            int Length = effectLength;

            if (value < 1)
            {
                value = 1;
            }
            startframe = value;
            endframe = startframe + Length;
        }
    }

    /// <summary>
    /// Keeps the end at least one frame after the start. With start 4, setting 2 gives 5.
    /// </summary>
    public int effect_endFrame
    {
        get
        {
            return endframe;
        }
        set
        {
            if (value < startframe + 1)
            {
                value = startframe + 1;
            }
            endframe = value;
        }

    }
    public void addClip()
    {
        var clip = new OtomeCurveClip();
        clip.parentTrack = this;
        clips.Add(clip);
    }

    /// <summary>
    /// Removes the clip at selectindex, and only when that index is valid for the clip list.
    /// </summary>
    public void deleteClip(int index)
    {
        if (isClipIndexValid())
        {
            clips.RemoveAt(getIndex());
        }
    }

    public void refresh()
    {
        foreach(var item in clips)
        {
            item.refresh();
            
        }
    }

    /// <summary>
    /// Returns the action at selectindex plus the offset, or null if that position is out of range.
    /// </summary>
    public OtomeAction getActionByOffset(int i)
    {
        if(getIndex()+i >-1 && getIndex()+i < actions.Count)
        {
            return actions[getIndex()+i];
        }
        return null;
    }

    /// <summary>
    /// Removes the selected action. The remaining actions keep their frame ranges.
    /// </summary>
    public void deleteAnimatorClip()
    {
        if(selectindex < actions.Count && selectindex >-1)
        {
            actions.RemoveAt(selectindex);
        }
    }

    /// <summary>
    /// Scans actions in order to choose a slot. A position at or before an action's start goes
    /// before that action. A position inside an action goes before or after it, depending on which
    /// half it falls in, and is flagged as inside. A position past every action appends.
    /// </summary>
    public void addAnimationClip(AnimationClip animationClip,int position)
    {
        int insertIndex = 0;//0～actions.Count
        bool isInterPlot = false;
        for (int i=0;i<actions.Count ; i++)
        {
            int actionStart = actions[i].startframe;
            int actionEnd = actions[i].endframe;

            if(position <= actionStart)
            {
                insertIndex = i;
                isInterPlot = false;
                break;
            }
            else if (position > actionStart && position <= actionEnd)
            {
                bool insertBefore = true;
                if( position > (actionEnd + actionStart) /2f)
                {
                    insertBefore = false;
                }
             

                if (insertBefore)
                {
                    insertIndex = i;
                }
                else
                {
                    insertIndex = i + 1;
                }
                isInterPlot = true;
                break;                

            }
            else
            {
                insertIndex = i+1;
                isInterPlot = false;

            }
        }
        OtomeAction emptyAction = new OtomeAction();
        emptyAction.animationclipName = animationClip.name;

        // The new action starts at the requested position, except when it is placed inside an
        // action and not at slot 0. In that case it starts at the endframe of the action before
        // the slot.
        int actionstart = 1;
        if (insertIndex == 0)
        {
            actionstart = position;
        }
        else if (isInterPlot)
        {
            actionstart = actions[insertIndex - 1].endframe;
        }
        else
        {
            actionstart = position;
        }


        emptyAction.startframe = actionstart;
        emptyAction.framenum = Mathf.CeilToInt(animationClip.length * this.frameRate);
        emptyAction.endframe = emptyAction.framenum + emptyAction.startframe;

        // Actions from the slot onward are passed to shift with the gap between the new action's
        // end and the displaced action's start. At 5 fps, a 2 s clip at position 4, placed before
        // an action starting at 6, gets frames 4..14 and an offset of 8.
        int frameOffset = 0;
        if(insertIndex < actions.Count)
        {
            var start = actions[insertIndex].startframe;
            var end = emptyAction.endframe;
            frameOffset = end - start;
        }

        for (int i = insertIndex; i < actions.Count; i++)
        {
            actions[i].shift(frameOffset);
        }

        actions.Insert(insertIndex, emptyAction);
    }

    public bool isClipIndexValid()
    {
        if (selectindex < clips.Count && selectindex > -1)
        {
            return true;
        }
        return false;
    }


    public OtomeCurveClip getSelectClip()
    {
        if (isClipIndexValid())
        {
            return clips[selectindex];
        }
        return null;
    }
    public void previewframe(int frame)
    {
        if (isTranslate())
        {
            previewTranslate(frame);
        }
        else if (isAnimator())
        {
            previewAnimator(frame);
        }        
    }

    /// <summary>
    /// Finds the action whose range [startframe, endframe) contains the frame; if ranges overlap,
    /// the last match wins. It poses the Animator at that fraction of the clip and freezes it.
    /// Frames outside every action leave the Animator untouched. For an action 11..22 with framenum
    /// 11, frame 16 plays at 5/11. cacheIndex is updated so playback resumes from here.
    /// </summary>
    private void previewAnimator(int frame)
    {
       int cur_index =  -1;
        for (int i = 0; i < actions.Count; i++)
        {
            var startFrame = actions[i].startframe;
            if (frame >= startFrame && frame < actions[i].endframe)
            {
                cur_index = i;
                continue;
            }
            else
            {
                continue;
            }
        }

        if(cur_index !=-1)
        {
            var startFrame = actions[cur_index].startframe;
            var localFrame = frame - startFrame;

            m_animator.Play(actions[cur_index].animationclipName, 0, (localFrame*1f) / (actions[cur_index].framenum));
            m_animator.Update(0.0f);
            m_animator.speed = 0;
            cacheIndex = cur_index;
        }        
    }


    public bool isTranslate()
    {
        if(this.type == TrackType.position || this.type == TrackType.orentation)
        {
            return true;
        }
        return false;
    }

    public bool isAnimator()
    {
        if(this.type == TrackType.animator_face || this.type == TrackType.animator_body)
        {
            return true;
        }

        return false;
    }

    public bool isEffect()
    {
        if(this.type == TrackType.effect)
        {
            return true;
        }
        return false;
    }

    public int effectLength
    {
        get
        {
            return endframe - startframe;
        }
    }
    
    /// <summary>
    /// Frame 1 maps to time 0, so frame 11 at 5 fps is 2 s.
    /// </summary>
    public float frameToTime(int frame)
    {
        return (frame-1) / frameRate;
    }

    public OtomeAction getActionAtIndex(int index)
    {
        if(index > actions.Count-1 || index <0)
        {
            return null;
        }
        return actions[index];
    }

    public void Pause()
    {
        if (isAnimator() )
        {
            this.m_animator.speed = 0;
        }
    }

    public void InitTranslate()
    {
        foreach(var item in this.clips)
        {
            item.Reset();
        }
    }

    /// <summary>
    /// Restores each clip's parentTrack back-reference after Unity deserializes the track.
    /// </summary>
    public void OnAfterDeserialize()
    {
        foreach(var item in clips)
        {
            item.parentTrack = this;
        }
    }

    public void OnBeforeSerialize()
    {
       
    }

    /// <summary>
    /// Content is converted from the stored frameRate to the new rate, and only then is the new
    /// rate saved. Effect frames go to seconds and back, rounding up. At 5 fps the range 5..10
    /// becomes 30..60 at 30 fps; the start setter briefly sets the end to 35 before the end is
    /// assigned.
    /// </summary>
    public void refreshFrameRate(int framerate)
    {
        if(isTranslate())
        {
            foreach(var item in clips)
            {
                item.refreshFramerate(framerate);
            }
        }
        else if (isAnimator())
        {
            foreach(var item in actions)
            {
                item.refreshFramerate(framerate,(int)this.frameRate);
            }
        }
        else if (isEffect())
        {
            // effect_startFrame
            float startFrame = (1f*effect_startFrame) / this.frameRate;
            int newStartFrame = Mathf.CeilToInt(startFrame * framerate);
            effect_startFrame = newStartFrame;
            
            float endFrame = (1f*effect_endFrame) / this.frameRate;
            int newEndFrame = Mathf.CeilToInt(endFrame * framerate);
            effect_endFrame = newEndFrame;
        }

        this.frameRate = framerate;
    }

    /// <summary>
    /// A root object with the track's name is reused if present; otherwise the effect asset of that
    /// name is loaded. Its first child ParticleSystem is restarted, looping and simulating in world
    /// space.
    /// </summary>
    public void PlayEffect()
    {
        var cameraeffectname = "EffectCamera";

        GameObject effect = GameObject.Find("/" + this.gameObjectName);
        if (!effect)
        {
            effect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, this.gameObjectName);
        }
        var eff = effect.GetComponentInChildren<ParticleSystem>();
        eff.enableEmission = true;
        eff.loop = true;
        eff.Stop();
        eff.Play();
        eff.simulationSpace = ParticleSystemSimulationSpace.World;

        // The name must equal gameObjectName, because StopEffect finds the effect by that name.
        effect.name = gameObjectName;

        // Only SceneFX effects take the stored world position and Euler rotation. CameraFX effects
        // go on the Effect_Cam layer and all others on Effect.
        if (effectType == EffectType.SceneFX)
        {
            effect.transform.position = effectposition;
            effect.transform.rotation = Quaternion.Euler(effectrotation);
        }

        var layertype = "Effect";
        if (effectType == EffectType.CameraFX)
        {
            layertype = "Effect_Cam";
        }
        GlobalFunc.SetLayerRecursion(effect,layertype);
        effect.SetActive(true);

        //屏幕效果
        if (effectType == EffectType.CameraFX)
        {
            var oldtaget = GameObject.Find("/" + cameraeffectname);
            if (!oldtaget)
            {
                GameObject CameraEffectTarget = ResourceMgr.LoadAsset<GameObject>(AssetManage.AssetType.Prefab, cameraeffectname);
                if (CameraEffectTarget != null)
                {
                    var cam = CameraEffectTarget.GetComponent<Camera>();
                }
            }
        }        
    }

    /// <summary>
    /// Destroys the root object carrying the track's name, if one exists.
    /// </summary>
    public void StopEffect()
    {
        GameObject effect = GameObject.Find("/" + this.gameObjectName);
        if (effect)
        {
            GameObject.DestroyImmediate(effect);
        }            
    }
}

[System.Serializable]
public class Otomekey
{
    public float frame;
    public Otomekey(float frame)
    {
        this.frame = frame;
    }

    public Otomekey()
    {

    }
}
