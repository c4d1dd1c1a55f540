/*
 * Fades a set of objects out on Forward and back in on Reverse, using one TweenAlpha per object
 * for the length in Duration. The tweens are created on the first call and replayed from their
 * current alpha on later calls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Library.Share
{
	public class ShareModuleView : MonoBehaviour
	{
		public GameObject[] HideTargets;
		public float Duration = 0.25f;

		protected List<TweenAlpha> tweens = new List<TweenAlpha>();

		public virtual void Forward()
		{
			DoTween(0.0f);
		}

		public virtual void Reverse()
		{
			DoTween(1.0f);
		}

		protected void DoTween(float targetAlpha)
		{
			if (HideTargets == null || HideTargets.Length == 0)
			{
				return;
			}

			// Tweens are reused only while there is one per target; a destroyed tween is removed
			// here, so the count drops below the target count and the next call rebuilds the whole
			// list.
			if (tweens.Count == HideTargets.Length)
			{
				TweenAlpha alpha = null;
				for (int i = tweens.Count - 1; i >= 0; --i)
				{
					alpha = tweens[i];
					if (null == alpha)
					{
						tweens.RemoveAt(i);
						continue;
					}
					// Starting from the current alpha lets a Reverse that comes mid-fade continue
					// smoothly instead of jumping.
					alpha.from = alpha.value;
					alpha.to = targetAlpha;
					alpha.ResetToBeginning();
					alpha.PlayForward();
				}
			}
			else
			{
				tweens.Clear();
				for (int i = HideTargets.Length - 1; i >= 0; --i)
				{
					// TweenAlpha.Begin creates or restarts the fade on each target and returns its
					// tween, which is kept for reuse.
					tweens.Add(TweenAlpha.Begin(HideTargets[i], Duration, targetAlpha));
				}
			}
		}
	}
}
