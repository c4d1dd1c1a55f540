/*
 * Animates a layered score bar. The total plus FillPoint is split evenly into one layer per color
 * name, and each layer draws one color as background and the next as foreground. ShowScore adds
 * points and either eases the slider toward the new fraction or, when the layer is exceeded, runs
 * it past full. Update then moves up a layer, carries the leftover points and repeats until the
 * remainder fits, calling onFinished once the slider settles.
 */
using UnityEngine;
using System;
//计分条
public class ScoreBar : MonoBehaviour
{
    public float FillPoint = 10000;	//填补空白的分数
    public float Speed = 5;	//速度
    public UISlider Slider;
    public UISprite Background;	//背景图片
    public UISprite Foreground;	//前景图片
    public String[] ColorNames;	//颜色名称,为分数层数

    private int curLayer;	//当前所在层数,从0开始
    private float curPoints;	//当前本层内的分数
    private float deltaPoints;	//增加的积分,用于Z轴
    private float EachLayerPoint;
    private int totalScore;
    private Action onFinished;
    private float progress;

   private bool isMove;
    private bool isOver;

    public void Init(int totalScore)
    {
        this.totalScore = totalScore;
        // Example: total 20000, FillPoint 10000 and 3 colors give 10000 points per layer.
        EachLayerPoint = (totalScore + FillPoint) / ColorNames.Length;
        Reset();
    }

   public void Reset()
    {
        isMove = false;
        isOver = false;
        curLayer = 0;
        curPoints = 0;
        // Colors are only set when there are at least two names, since the foreground uses the
        // second one.
        if (ColorNames.Length > 1)
        {
            if (Background)
            {
                Background.spriteName = ColorNames[0];
            }
            if (Foreground && Slider)
            {
                Foreground.spriteName = ColorNames[1];
                Slider.value = 0;
            }
        }
    }

    public void ShowScore(int score, Action onFinished = null)
    {
        this.onFinished = onFinished;
        deltaPoints = curPoints;
        curPoints += score;
        // A score that exactly fills the layer stays in it with progress 1.
        if (curPoints <= EachLayerPoint)
        {
            progress = curPoints / EachLayerPoint;
            isMove = true;
        }
        else
        {
            isMove = false;
            isOver = true;
        }
    }

    private void Update()
    {
       if(isMove)
       {
           Slider.value = Mathf.Lerp(Slider.value, progress, Time.deltaTime * Speed);
           // Lerp only approaches its target, so the move counts as done within 0.1 of it; for a
           // target of 0.5 it finishes at 0.4.
           if (Slider.value >= progress - 0.1F)
           {
               isMove = false;
               if (onFinished != null)
               {
                   onFinished();
               }
           }
       }

       //如果需换层,将curPoints变为剩余积分
       if (isOver)
       {
           // Aiming past 1 lets the value actually reach 1 and trigger the wrap.
           Slider.value = Mathf.Lerp(Slider.value, 1.1F, Time.deltaTime * Speed * 0.5f);
           if (Slider.value >= 1)
           {
               curLayer++;
               // On the last layer the colors stay as they are while the bar keeps wrapping.
               if (curLayer < ColorNames.Length - 1)
               {
                   Background.spriteName = ColorNames[curLayer];
                   Foreground.spriteName = ColorNames[curLayer + 1];
               }
               Slider.value = 0;
               // With 10000 per layer, 25000 points become 15000 and wrap again, then 5000 gives a
               // progress of 0.5 and a normal move.
               curPoints -= EachLayerPoint;
               // If the leftover is still larger than one layer, the bar fills and wraps again.
               progress = curPoints / EachLayerPoint;
               isOver = curPoints > EachLayerPoint;
               isMove = !isOver;
           }
       }

    }
}
