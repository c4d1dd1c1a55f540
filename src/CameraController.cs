/*
 * Runs a camera through scenario commands. LateUpdate switches on mode to follow or parent to a
 * target, walk a list of waypoints, step through a list of Euler rotations, or orbit a point
 * around world up. CameraMove, CameraRotate and CameraRotateAround store the targets, set the mode
 * and raise the flags that the per-frame methods check. When a move or rotate sequence ends, or a
 * Break method is called, ScenarioController is told the matching command is done and mode goes
 * back to Normal. The field step is shared by the move and rotate sequences, and starting either
 * one resets it to 0.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;
    public CameraMode mode;
    Vector3[] positions;
    Vector3[] rotates;

    public float moveSpeed = 0.5f;
    public float rotateSpeed = 10.0f;
    bool isMove;
    bool isRotate;
    /// <summary>
    /// Index of the waypoint or rotation being approached now.
    /// </summary>
    int step;

    /// <summary>
    /// Offset from camera to target, captured by SetFollowDistance. It stays zero until then, so
    /// following would put the camera on the target's own position.
    /// </summary>
    Vector3 distance = Vector3.zero;
    Vector3 rotatePoint = Vector3.zero;
    /// <summary>
    /// Camera offset from the orbit pivot when CameraRotateAround was called. BreakRotateAround
    /// uses it to place the camera at the end of the orbit.
    /// </summary>
    Vector3 dis;
    float rotateAngle;
    Vector3 endRotate = Vector3.zero;

    void Start()
    {

    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so following uses the target position
    /// already moved this frame. Follow and LookAt do nothing while target is unset.
    /// </summary>
    void LateUpdate()
    {
        switch (mode)
        {
            case CameraMode.Normal:
                break;
            case CameraMode.Follow:
                if (target)
                {
                    FollowTarget();
                }
                break;
            case CameraMode.LookAt:
                if (target)
                {
                    LookAtTarget();
                }
                break;
            case CameraMode.Move:
                MoveCamera();
                break;
            case CameraMode.Rotate:
                RotateCamera();
                break;
            case CameraMode.RotateAround:
                RotateAroundCamera();
                break;
        }
    }

    /// <summary>
    /// Moves toward one waypoint at a time at moveSpeed units per second, then snaps exactly onto
    /// it and advances. After the last waypoint it reports CameraMove done. Example: speed 0.5 and
    /// legs 2 and 1 units long take about 4 and 2 seconds.
    /// </summary>
    void MoveCamera()
    {
        if (isMove)
        {
            if (IsReachDestination())
            {
                transform.position = positions[step];
                step++;
                if (step >= positions.Length)
                {
                    isMove = false;
                    //end
                    ScenarioController.Instance.SetCommandDone(CommandType.CameraMove);
                    mode = CameraMode.Normal;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, positions[step], Time.deltaTime * moveSpeed);
            }
        }
    }

    /// <summary>
    /// Turns toward each Euler target at rotateSpeed degrees per second. Once IsReachRotate passes,
    /// it snaps to the target and advances, and after the last target it reports CameraRotate done.
    /// </summary>
    void RotateCamera()
    {
        if (isRotate)
        {
            if (IsReachRotate())
            {
                transform.rotation = Quaternion.Euler(rotates[step]);
                step++;
                if (step >= rotates.Length)
                {
                    isRotate = false;
                    //end
                    ScenarioController.Instance.SetCommandDone(CommandType.CameraRotate);
                    mode = CameraMode.Normal;
                }
            }
            else
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(rotates[step]), Time.deltaTime * rotateSpeed);
            }
        }
    }

    public void LookAtTarget()
    {
        // Makes the camera a child of the target, so it moves and turns with it. This is
        // reassigned every frame while in LookAt mode.
        transform.parent = target.transform;
    }

    public void FollowTarget()
    {
        // Example: target at (0,0,10) and camera at (0,2,0) give distance (0,-2,10). If the target
        // later moves to (5,0,10), the camera goes to (5,2,0).
        transform.position = target.position - distance;
    }

    public void SetFollowDistance()
    {
        // Call this while camera and target are already placed as wanted; FollowTarget keeps this
        // offset from then on.
        distance = target.position - transform.position;
    }

    public bool IsMove
    {
        set { isMove = value; }
        get { return isMove; }
    }

    public void ShakeCamera(Vector3 range, float time)
    {//time暂时没用
        iTween.ShakePosition(gameObject, range, 1);
    }

    public void CameraMove(float speed, Vector3[] position)
    {
        moveSpeed = speed;
        // Clone copies the Vector3 values, so later changes to the caller's array leave the path
        // unchanged. The array needs at least one element, since MoveCamera reads positions[0].
        positions = position.Clone() as Vector3[];
        mode = CameraMode.Move;
        isMove = true;
        step = 0;
    }

    public void BreakMove()
    {
        // Jumps straight to the last waypoint and reports done at once. It relies on CameraMove
        // having set positions.
        step = positions.Length - 1;
        transform.position = positions[step];
        isMove = false;
        ScenarioController.Instance.SetCommandDone(CommandType.CameraMove);
        mode = CameraMode.Normal;
    }

    public void CameraRotate(float speed, Vector3[] rotates)
    {
        rotateSpeed = speed;
        this.rotates = rotates;
        mode = CameraMode.Rotate;
        isRotate = true;
        step = 0;
    }

    public void BreakRotate()
    {
        // Jumps to the last Euler rotation and reports done at once. It relies on CameraRotate
        // having set rotates.
        step = rotates.Length - 1;
        transform.rotation = Quaternion.Euler(rotates[step]);
        isRotate = false;
        ScenarioController.Instance.SetCommandDone(CommandType.CameraRotate);
        mode = CameraMode.Normal;
    }

    public void CameraRotateAround(CommandCameraRotateAround data)
    {
        // mark is the signed yaw to add. A speed of 0 becomes 1 and is written back into data, and
        // the speed takes the angle's sign so the orbit turns the right way. Example: angle -90
        // and speed 30 give rotateSpeed -30 and endRotate.y equal to the current yaw minus 90.
        float mark = Mathf.Abs(data.angle);
        rotateAngle = data.angle;
        data.speed = data.speed != 0 ? data.speed : 1f;
        rotateSpeed = data.speed;
        if (data.angle < 0)
        {
            rotateSpeed = -data.speed;
            mark = -mark;
        }

        endRotate = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + mark, transform.eulerAngles.z);
        rotatePoint = data.rotatePosition;
        dis = transform.position - rotatePoint;
        isRotate = true;
        mode = CameraMode.RotateAround;
    }

    public void BreakRotateAround()
    {
        Vector3 rotation = new Vector3(0, rotateAngle, 0);
        // Rotates the stored pivot offset by rotateAngle about y and adds the pivot back, giving
        // the position the orbit would end at. Rotation is then set to the end yaw.
        transform.position = Quaternion.Euler(rotation) * dis + rotatePoint;
        transform.rotation = Quaternion.Euler(endRotate);
        isRotate = false;
        ScenarioController.Instance.SetCommandDone(CommandType.CameraRotateAround);
        mode = CameraMode.Normal;
    }

    void RotateAroundCamera()
    {
        if (isRotate)
        {
            // Stops within 0.5 degrees of the end yaw, comparing angles across the 0/360 wrap.
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, endRotate.y)) > 0.5f)
            {
                // Orbits about the world up axis through rotatePoint, turning position and facing
                // together by rotateSpeed degrees per second. A negative speed turns the other
                // way.
                transform.RotateAround(rotatePoint, Vector3.up, rotateSpeed * Time.deltaTime);
            }
            else
            {
                isRotate = false;
                ScenarioController.Instance.SetCommandDone(CommandType.CameraRotateAround);
            }
        }
    }

    bool IsReachDestination()
    {
        // Unity's Vector3 == is an approximate comparison, and MoveTowards lands exactly on its
        // target, so this becomes true on the frame the waypoint is reached.
        return (transform.position == positions[step] ? true : false);
    }

    bool IsReachRotate()
    {
        // Compares the current Euler angles component by component with the stored target through
        // VectorEquals.
        return VectorEquals(transform.eulerAngles, rotates[step]);
    }

    bool VectorEquals(Vector3 lhs, Vector3 rhs)
    {
        // True when the squared distance is at most 1. For example, a difference of (0.5,0.5,0)
        // gives 0.5 and passes; for Euler angles, the three axis differences together must be
        // within about one degree.
        return Vector3.SqrMagnitude(lhs - rhs) <= 1f;
    }
}
