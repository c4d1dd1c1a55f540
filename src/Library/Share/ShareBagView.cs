/*
 * Moves the main player's transform to a serialized local position while the base view fades its
 * hide targets, and on Reverse moves it back while they fade in. Reverse relies on originPos and
 * playerTrans captured by the preceding Forward, so Forward must run first.
 */
using System;
using UnityEngine;
using System.Collections;

namespace Library.Share
{
	public class ShareBagView : ShareModuleView
	{
		[SerializeField] private Vector3 targetPos;

		private Vector3 originPos;
		private Transform playerTrans;
		private float startTime;
		private Coroutine moveRoutine;

		public override void Forward()
		{
			base.Forward();
			playerTrans = GameMainController.Instance.MainPlayer.transform;
			this.originPos = playerTrans.localPosition;
			if (moveRoutine != null)
			{
				StopCoroutine(moveRoutine);
			}
			// Any running move is stopped first, so two coroutines never write the player's
			// position at the same time.
			moveRoutine = StartCoroutine(MoveTowards(originPos, targetPos));
		}

		public override void Reverse()
		{
			base.Reverse();
			if (moveRoutine != null)
			{
				StopCoroutine(moveRoutine);
			}
			moveRoutine = StartCoroutine(MoveTowards(targetPos, originPos, true));
		}

		private IEnumerator MoveTowards(Vector3 begin, Vector3 end, bool clear = false)
		{
			startTime = Time.time;
			// A non-positive Duration is replaced with 0.25 s, which also keeps the division below
			// from dividing by zero.
			if (Duration <= 0f)
			{
				Duration = 0.25f;
			}

			while (true)
			{
				yield return null;
				float interval = Time.time - startTime;
				// Vector3.Lerp clamps t to 0..1, so the last frame lands exactly on end: with
				// Duration 0.25 and 0.3 s elapsed, t is 1.2, the player sits at end, and the loop
				// exits.
				playerTrans.localPosition = Vector3.Lerp(begin, end, interval / Duration);
				if (interval >= Duration)
				{
					break;
				}
			}

			if (clear)
			{
				// Only the reverse move drops the player reference; the next Forward fetches it
				// again.
				playerTrans = null;
			}
		}
	}
}
