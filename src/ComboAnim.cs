using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A contineory animation component
/// 动作连段组件
/// </summary>


[System.Serializable]
public class ComboAnimData{

	/// <summary>
	/// The name of the state.
	/// 状态名
	/// </summary>
	public string StateName;
	/// <summary>
	/// The transition time. 0 Immediately, you can not see any remnants.
	/// 动作过渡时间. 0为立即之情,你看不到任何残影
	/// </summary>
	[Range(0, 1)]
	public float Transition;
	/// <summary>
	/// Start offset.[0~1], 0 is start of the animation, 1 is end
	/// 动作从动画的那个地方开始. [0~1], 0为动画开始,1为结束
	/// </summary>
	[Range(0, 1)]
	public float StartOffset;
	/// <summary>
	/// Stop offset.Stop if reached the animation. Play contineory animation if offset< this value[0~0.9] 
	/// 多少位置之后,停止播放下一个动作 . offset<这个值 会继续播放连段动作[0~0.9]
	/// </summary>
	[Range(0.0f, 0.9f)]
	public float StopOffset = 0.9f;

}

/// <summary>
/// Plays the Combo entries in order on layer 0, moves to the next one once the current state passes
/// its StopOffset, and freezes the animator after the last entry.
/// </summary>
public class ComboAnim : MonoBehaviour {

	/// <summary>
	/// Play animation . 不停止
	/// </summary>
	public bool TriggerRun;
	/// <summary>
	/// Combo data . 动作连段数据
	/// </summary>
	public ComboAnimData[] Combo;

	Animator animator;
	bool running;
	ComboAnimData curAnimData;

	/// <summary>
	/// Current contineory animation index
	/// 当前动作index
	/// </summary>
	int ComboIndex = -1;

	void Start () {
	
		animator = transform.gameObject.GetComponent<Animator> ();

		_StartCombo ();
	
	}

	void _StartCombo()
	{

		// Needs an Animator on the same object and at least one entry; otherwise nothing plays.
		if(null != animator && Combo.Length > 0)
		{
				
            ComboAnimData firstCombo = Combo[0];
            Logger.Log(string.Format("start to play {0}", firstCombo.StateName));
            // StartOffset is normalized time, so 0.5 starts halfway into the clip.
            animator.CrossFade(firstCombo.StateName, firstCombo.Transition, 0, firstCombo.StartOffset);
			animator.speed = 1;

			ComboIndex = 0;
			curAnimData = firstCombo;

			running = true;
		}
	}

	// Update is called once per frame
	void Update () {


		if (running)
		{


			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo (0);

            // Steps forward only when normalized time is at or past StopOffset,
            // and never during a transition, so the fading-out state cannot trigger a second step.
            // Example: StopOffset 0.9 on a 2 s clip advances at 1.8 s.
            if (state.normalizedTime >= curAnimData.StopOffset && !animator.IsInTransition(0))
			{
				ComboIndex++;

				if(Combo.Length <= ComboIndex)
				{
					Logger.Log(string.Format("NT {0}, stop! {1}",state.normalizedTime, curAnimData.StateName));
					// Speed 0 holds the last pose instead of letting the state run on.
					animator.speed = 0;
					running = false;
					return;
				}
				else{
					curAnimData = Combo[ComboIndex];
					Logger.Log(string.Format("NT {0}, change to {1}",state.normalizedTime, curAnimData.StateName));
					animator.CrossFade(curAnimData.StateName, curAnimData.Transition, 0, curAnimData.StartOffset);
				}
			}

        }

		// Setting TriggerRun restarts from the first entry once the previous run has ended; it is
		// cleared so it fires only once.
		if (TriggerRun && !running) 
		{
			TriggerRun = false;
			_StartCombo ();
		}
			
	}



	/// <summary>
	/// Checks layer 0 once per frame until normalized time falls between 0.6 and 1.1, then
	/// crossfades to "Co2" over 0.5.
	/// </summary>
	public IEnumerator MyCrossFade(Animator ani)
	{
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);

        do
        {
            info = ani.GetCurrentAnimatorStateInfo(0);
            yield return null;
        }while( info.normalizedTime < 0.6f || info.normalizedTime > 1.1f);

        ani.CrossFade("Co2", 0.5f);
	}


}
