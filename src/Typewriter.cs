/*
 * Types out a label's text. After Reset or enable, Update clears the label and, once started,
 * appends one step every showSpeed seconds. When all text is shown it runs onFinished and stops.
 * Finish jumps to the full text at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[RequireComponent(typeof(UILabel))]
public class Typewriter : MonoBehaviour
{
    public string FullText
    {
        set
        {
            mFullText = value;
        }
    }

    public float showSpeed = 1.0f;
    [SerializeField] 
    private UILabel mLabel;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    string mFullText = string.Empty;
    StringBuilder currentText = new StringBuilder();
    bool mReset = true;
    int mCurrentOffset = 0;
    bool mActive;

    float timer;
    bool mStart = false;

    void OnEnable()
    {
        mReset = true;
        mActive = true;
    }

    void Update()
    {
        if (!mActive) return;

        if (mReset)
        {
            mCurrentOffset = 0;
            mReset = false;
            currentText = new StringBuilder();
            mLabel.text = currentText.ToString();
        }
        // With an empty FullText the offset already equals the length, so onFinished runs on the
        // first active frame, started or not.
        if (mStart && mCurrentOffset < mFullText.Length)
        {
            timer += Time.deltaTime;
            if (timer > showSpeed)
            {
                // Set to zero rather than reduced, so time past showSpeed is not carried into the
                // next step; at most one step runs per frame.
                timer = 0f;
                currentText.Append(mFullText[mCurrentOffset]);
                // A '[' pulls in everything through the next ']' (or the rest of the text) in the
                // same step, so NGUI markup such as colour tags never shows half typed.
                if (mFullText[mCurrentOffset] == '[')
                {
                    while (mCurrentOffset + 1 < mFullText.Length)
                    {
                        ++mCurrentOffset;
                        currentText.Append(mFullText[mCurrentOffset]);
                        if (mFullText[mCurrentOffset] == ']' || mCurrentOffset >= mFullText.Length)
                        {
                            break;
                        }
                    }
                }
                ++mCurrentOffset;
                mLabel.text = currentText + "\r\n";
            }
        }
        if (mCurrentOffset == mFullText.Length)
        {
            EventDelegate.Execute(onFinished);
            mActive = false;
        }
    }

    public void Reset()
    {
        mActive = true;
        mReset = true;
        mStart = false;
    }

    /// <summary>
    /// Unity also calls this once on its own before the first frame, so typing starts without an
    /// explicit call. After Reset it must be called again.
    /// </summary>
    public void Start()
    {
        mStart = true;
    }

    public void Finish()
    {
        if (mActive)
        {
            mCurrentOffset = mFullText.Length;
            mLabel.text = mFullText + "\r\n";
            EventDelegate.Execute(onFinished);
            mActive = false;
        }
    }
}
