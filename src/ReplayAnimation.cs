/*
 * Records an Animator and then replays the recording in a loop. BeginRecording starts recording,
 * and EndRecording switches to playback, after which Update moves playbackTime forward by frame
 * time and wraps it at the end. replayTime chooses the mode: positive replays for a whole number
 * of loops, -1 loops until StopReplay, and 0 blocks recording. Other negative values leave it in
 * Replaying without advancing.
 */
using UnityEngine;

[RequireComponent( typeof( Animator ) )]
public class ReplayAnimation : MonoBehaviour
{
	public float replayTime = 2f;

	private AnimatorState mAnimState;
	private Animator mAnim;
	private float playbackTime;
	private float fixedReplayTime;

	private enum AnimatorState
	{
		Normal,
		Recording,
		Replaying,
	}


	void Awake ()
	{
		mAnim = GetComponent<Animator>();
	}


	void Update ()
	{
        ProcessReplay();
    }

    private void ProcessReplay()
    {
        if (mAnimState == AnimatorState.Replaying)
        {
            if (replayTime > 0)
            {
                fixedReplayTime -= Time.deltaTime;
                if (fixedReplayTime < 0)
                {
                    mAnim.StopPlayback();
                    mAnimState = AnimatorState.Normal;

                    Logger.Log("Replay over!");
                }
                else
                {
                    UpdateReplay();
                }
            }
            else if (replayTime == -1)
            {
                UpdateReplay();
            }
            else if (replayTime == 0)
            {
                mAnimState = AnimatorState.Normal;
            }
        }
    }


    private void UpdateReplay()
    {
        // When playback reaches recorderStopTime, it jumps back to recorderStartTime.
        playbackTime = mAnim.playbackTime + Time.deltaTime;

        if (playbackTime >= mAnim.recorderStopTime)
        {
            playbackTime = mAnim.recorderStartTime;
            mAnim.playbackTime = playbackTime;
        }
        else
        {
            mAnim.playbackTime = playbackTime;
        }
    }

    public void StopReplay()
    {
        mAnim.StopPlayback();
        fixedReplayTime = 0f;
        mAnimState = AnimatorState.Normal;
    }

	public void BeginRecording()
	{
		// Recording can only start from Normal.
		if (replayTime == 0 || mAnimState != AnimatorState.Normal)
			return;
		else
		{
			mAnimState = AnimatorState.Recording;
			mAnim.StartRecording(0);

			Logger.Log("Start recording");
		}
	}

	public void EndRecording()
	{
		// The guard only skips Normal, so this also runs while already replaying.
		if (mAnimState == AnimatorState.Normal)
			return;
		else
		{
			mAnim.StopRecording();
			mAnim.StartPlayback();
			mAnimState = AnimatorState.Replaying;

			float clipTime = mAnim.recorderStopTime;
			// Rounds replayTime up to a whole number of recorded lengths. With replayTime 2 and
			// stop time 0.75, 2 % 0.75 is 0.5, so the result is ceil(2.67) × 0.75 = 2.25 seconds.
			fixedReplayTime = replayTime % clipTime == 0 ? replayTime : Mathf.Ceil(replayTime / clipTime) * clipTime;
			Logger.Log("End recording");
		}
	}
}
