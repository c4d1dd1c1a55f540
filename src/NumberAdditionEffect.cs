/*
 * Shows a score as a row of digit sprites, either at once or by cycling random digits and
 * revealing one more digit at a time over Duartion seconds. ShowEffect sets the state that Update
 * then drives each frame until time runs out. Sprite names are SpritePre followed by a digit
 * character.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberAdditionEffect : MonoBehaviour
{
    public List<UISprite> Numbers = new List<UISprite>();
    public UIGrid Grid;
    public int Duartion = 3;
    public string SpritePre;

    private int mShowIndex = 1;
    private bool isPlaying = false;
    private float mTimeDelta = 0f;
    private int mNumCount = 0;
    private string mScore;

    public void ShowEffect(int score)
    {
        // Resets the reveal: nothing shown, timer cleared, first digit next.
        mScore = score.ToString();
        isPlaying = true;
        mNumCount = score.ToString().Length;
        mTimeDelta = 0f;
        mShowIndex = 1;

        foreach (UISprite sprite in Numbers)
        {
            sprite.gameObject.SetActive(false);
        }
    }

    public void ShowImmediate(int score)
    {
        mScore = score.ToString();
        mNumCount = mScore.Length;

        for (int i = 0; i < mNumCount; i++)
        {
            // Numbers needs at least as many sprites as the score has digits.
            Numbers[i].spriteName = SpritePre + mScore[i];
            Numbers[i].MakePixelPerfect();
            Numbers[i].gameObject.SetActive(true);
        }
        Grid.Reposition();
    }

    private void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        mTimeDelta += Time.deltaTime;
        // When time is up the real digits replace the random ones and playback stops.
        if (mTimeDelta >= Duartion)
        {
            isPlaying = false;
            for (int i = 0; i < mNumCount; i++)
            {
                Numbers[i].spriteName = SpritePre + mScore[i];
                Numbers[i].MakePixelPerfect();
            }
        }
        else
        {
            if (Numbers.Count >= mNumCount)
            {
                for (int i = 0; i < mNumCount; i++)
                {
                    // Every digit slot shows a random digit each frame while the effect runs.
                    Numbers[i].spriteName = SpritePre + UnityEngine.Random.Range(0, 9);
                }
                if (mShowIndex <= mNumCount)
                {
                    Numbers[mShowIndex - 1].gameObject.SetActive(true);
                }

                // Reveals advance at equal intervals: Duartion 3 and a three-digit score show
                // digits at 0, 1 and 2 seconds, with the real score set at 3.
                if (mTimeDelta >= (float)Duartion / mNumCount * mShowIndex)
                {
                    mShowIndex++;
                }
            }

            Grid.Reposition();
        }
    }
}
