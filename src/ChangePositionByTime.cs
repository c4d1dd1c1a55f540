/*
 * Moves the object's local Y from StartPostion towards EndPostion in equal steps, each applied by
 * UpdatePosition when the scheduled Timer callback fires.
 */
using UnityEngine;

public class ChangePositionByTime : MonoBehaviour
{
    public float StartPostion;
    public float EndPostion;
    private float speed;
    public int TotalTime = 30;

    public void Play(int time, System.Action OnFinish = null)
    {
        TotalTime = time;
        transform.localPosition = new Vector3(transform.localPosition.x, StartPostion, transform.localPosition.z);
        // Per-step offset. For example, start 0, end 60 and time 30 give 2, so 30 calls of
        // UpdatePosition end at 60.
        speed = (EndPostion - StartPostion) / TotalTime;
        Timer.RegFixedSchedule(0, TotalTime, 1, UpdatePosition, null, null, OnFinish); 
    }

    private void UpdatePosition()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + speed, transform.localPosition.z);
    }
	
}
