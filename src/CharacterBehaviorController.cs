/*
 * Carries out scenario commands on a character: following a waypoint path, sliding onto or off the
 * screen, turning the body, and showing a timed expression object by its head. Each command method
 * stores its targets and raises a flag. Update then advances movement, rotation and the expression
 * timer every frame, and whichever finishes calls SetCommandDone with its own command type. The
 * Break methods jump to the end state and report done at once. moveSpeed is shared by the path and
 * the screen moves, so the last command that set it applies to both.
 */
using UnityEngine;

/// <summary>
/// 剧本中主播的行为,如移动走位,表情相关的就用这种控制
/// </summary>
public class CharacterBehaviorController : MonoBehaviour
{
    public MoveStyle moveStyle;
    public CharacterState characterState;
    public FaceState faceState;

    Vector3[] positions;
    bool isMoving;
    bool isRotating;
    /// <summary>
    /// Set while entering or leaving the screen toward targetPosition. isBack tells which of the
    /// two, and so which command type is reported.
    /// </summary>
    bool isReading;
    bool isBack;
    Vector3 targetPosition;
    int step;
    bool isDuration;
    /// <summary>
    /// Seconds left before the current expression object is destroyed.
    /// </summary>
    float duration;
    GameObject expression;

    public float moveSpeed = 2.0f;
    float rotateSpeed = 5f;

    /// <summary>
    /// Holds the yaw used to face a move direction. x and z stay zero, so facing a waypoint also
    /// clears pitch and roll.
    /// </summary>
    Vector3 rotateAngle = Vector3.zero;
    /// <summary>
    /// Absolute goal angles for BodyRotate; only y is ever written.
    /// </summary>
    Vector3 disRotate = Vector3.zero;

    #region Unity事件

    /// <summary>
    /// Each step is idle unless its own flag is set, so several commands can run in the same frame.
    /// </summary>
    void Update()
    {
        ProcessMove();
        ProcessRotate();
        ProcessDuration();
    }

    #endregion

    #region Action

    void ProcessDuration()
    {
        if (isDuration)
        {
            // Example: a duration of 2 runs out about 2 seconds later, whatever the frame rate.
            duration -= Time.deltaTime;
            if (duration < 0)
            {
                duration = 0;
                isDuration = false;
                Destroy(expression);
                ScenarioController.Instance.SetCommandDone(CommandType.ShowExpression);
            }
        }
    }

    public void ChangeCharacterState(CharacterState state)
    {
        characterState = state;
    }

    public void ChangeFaceState(FaceState state)
    {
        faceState = state;
    }

    void ProcessMove()
    {
        if (isMoving)
        {
            if (IsReachDestination())
            {
                transform.position = positions[step];
                step++;
                if (step >= positions.Length)
                {
                    isMoving = false;
                    ChangeCharacterState(CharacterState.Stand);
                    ScenarioController.Instance.SetCommandDone(CommandType.Move);
                }
                else
                {
                    // Faces the next waypoint as soon as the previous one is reached.
                    RotateToMoveDirection(positions[step]);
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, positions[step], Time.deltaTime * moveSpeed);
            }
        }

        // Screen entry and exit run separately from the waypoint path, and arrival within 0.01
        // units counts as done.
        if (isReading)
        {
            if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
            {
                isReading = false;
                CommandType type = isBack ? CommandType.ExitScreen : CommandType.EnterScreen;
                ScenarioController.Instance.SetCommandDone(type);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * moveSpeed);
            }
        }

    }

    public void MoveToPosition(MoveStyle style, float speed, Vector3[] position)
    {
        moveStyle = style;
        // Translate uses the given speed and leaves the state alone. Run and Walk ignore speed,
        // use fixed speeds of 2 and 1 units per second, and set the matching state.
        switch (moveStyle)
        {
            case MoveStyle.Translate:
                moveSpeed = speed;
                break;
            case MoveStyle.Run:
                moveSpeed = 2.0f;
                ChangeCharacterState(CharacterState.Run);
                break;
            case MoveStyle.Walk:
                moveSpeed = 1.0f;
                ChangeCharacterState(CharacterState.Walk);
                break;
        }
        // Clone copies the Vector3 values. The array needs at least one element, since
        // positions[0] is read right away.
        positions = position.Clone() as Vector3[];
        isMoving = true;
        step = 0;
        RotateToMoveDirection(positions[step]);
    }

    public void BreakMove()
    {
        // Jumps to the last waypoint, returns to Stand and reports Move done. It relies on
        // MoveToPosition having set positions.
        step = positions.Length - 1;
        transform.position = positions[step];
        isMoving = false;
        ChangeCharacterState(CharacterState.Stand);
        ScenarioController.Instance.SetCommandDone(CommandType.Move);
    }

    public bool IsMoving
    {
        set { isMoving = value; }
        get { return isMoving; }
    }

    bool IsReachDestination()
    {
        return (transform.position == positions[step] ? true : false);
    }

    void RotateToMoveDirection(Vector3 direction)
    {
        // Vector3.Angle gives an unsigned angle from 0 to 180, so the sign comes from whether the
        // target lies at greater x. Example: from the origin, a target at (1,0,1) gives a yaw of
        // 45, and a target at (-1,0,0) gives -90.
        Vector3 dir = direction - transform.position;
        float angle = Vector3.Angle(Vector3.forward, dir);
        angle = transform.position.x < direction.x ? angle : -angle;
        rotateAngle.y = angle;
        transform.eulerAngles = rotateAngle;
    }

    /// <summary>
    /// 身体转动
    /// </summary>
    public void BodyRotate(float rotateAngle, float speed)
    {
        // speed is scaled by 100 into degrees per second, so 0.9 turns at 90 degrees per second.
        // The angle is an absolute yaw, not a turn from the current facing.
        rotateSpeed = speed * 100f;
        disRotate.y = rotateAngle;
        isRotating = true;
    }

    public void BreakRotate()
    {
        isRotating = false;
        // Snaps to the goal angles and reports Rotate done.
        transform.eulerAngles = disRotate;
        ScenarioController.Instance.SetCommandDone(CommandType.Rotate);
    }

    void ProcessRotate()
    {
        if (isRotating)
        {
            // Turns toward the goal rotation and finishes when within one degree of it.
            Quaternion goalRotation = Quaternion.Euler(disRotate);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, goalRotation, Time.deltaTime * rotateSpeed);
            if (Quaternion.Angle(transform.rotation, goalRotation) <= 1f)
            {
                isRotating = false;
                ScenarioController.Instance.SetCommandDone(CommandType.Rotate);
            }
        }
    }

    bool VectorEquals(Vector3 lhs, Vector3 rhs)
    {
        return Vector3.SqrMagnitude(lhs - rhs) <= 1f;
    }

    /// <summary>
    /// 停止播放表情
    /// </summary>
    public void BreakExpression()
    {
        Destroy(expression);
        isDuration = false;
        ScenarioController.Instance.SetCommandDone(CommandType.ShowExpression);
    }
    /// <summary>
    /// 播放表情
    /// </summary>
    public void ShowExpression(CommandShowExpression exp)
    {
        // Only one expression object exists at a time; a new one replaces the old.
        if (expression)
        {
            Destroy(expression);
        }
        string exName = exp.expressionName;
        expression = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Exprossion, exName);

        StartDirection dir = (StartDirection)exp.direction;
        SetStartPoint(dir, expression);

        expression.name = exName;
        expression.gameObject.SetActive(true);

        // A duration of 0 reports done at once and leaves the object shown. A positive duration
        // starts the countdown in ProcessDuration, and a negative one starts no countdown and
        // reports nothing.
        if (exp.duration == 0)
        {
            ScenarioController.Instance.SetCommandDone(CommandType.ShowExpression);
        }
        else if (exp.duration > 0)
        {
            duration = exp.duration;
            isDuration = true;
        }
    }

    void SetStartPoint(StartDirection dir, GameObject go)
    {
        Camera mainCamera = Camera.main;
        Vector3 headPosition = transform.position;

        // Uses the vertical centre of the first skinned mesh whose name contains "_head_" as the
        // height. If none matches, the character's root height is kept.
        SkinnedMeshRenderer[] headbone = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < headbone.Length; ++i)
        {
            if (headbone[i].name.Contains("_head_"))
            {
                headPosition.y = headbone[i].bounds.center.y;
                break;
            }
        }

        Transform cameraTransform = mainCamera.transform;
        Vector3 cameraEulerAngles = cameraTransform.eulerAngles;
        // The offsets are added along world x and y, not along the camera's axes. Bottom and any
        // other direction add none.
        float disX = ScenarioController.Instance.UICtrl.AnchorLenth.x;
        float disY = ScenarioController.Instance.UICtrl.AnchorLenth.y;

        switch ((StartDirection)dir)
        {
            case StartDirection.Top:
                headPosition.y += disY;
                break;
            case StartDirection.TopLeft:
                headPosition.x -= disX;
                headPosition.y += disY;
                break;
            case StartDirection.TopRight:
                headPosition.x += disX;
                headPosition.y += disY;
                break;
            case StartDirection.Left:
                headPosition.x -= disX;
                break;
            case StartDirection.Right:
                headPosition.x += disX;
                break;
        }
        // The yaw is turned 180 degrees from the camera's, so the object's forward points back
        // toward the camera.
        cameraEulerAngles.y -= 180;
        go.transform.position = headPosition;
        go.transform.rotation = Quaternion.Euler(cameraEulerAngles);
    }

    public void EnterScreen(CommandEnterScreen data)
    {
        Camera mainCamera = Camera.main;
        moveSpeed = data.speed;
        targetPosition = data.targetPosition;
        Vector3 startPos = CalculatePos(data.targetPosition, (StartDirection)data.direction);
        transform.position = startPos;
        // Faces the camera by taking the camera's yaw plus 180, keeping its own pitch and roll.
        transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, 180 + mainCamera.transform.eulerAngles.y, transform.eulerAngles.z));
        isReading = true;
        isBack = false;
    }

    Vector3 CalculatePos(Vector3 targetPos, StartDirection dir)
    {
        Vector3 startPos;
        // Projects the point to screen pixels, shifts it 700 pixels in the chosen direction, and
        // maps it back at the same depth. Example: screen point (500,300,10) with Left becomes
        // (-200,300,10), which lies 10 units from the camera.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(targetPos);

        float dis = 700;
        switch (dir)
        {
            case StartDirection.Left: screenPos.x -= dis; break;
            case StartDirection.Right: screenPos.x += dis; break;
            case StartDirection.Top: screenPos.y += dis; break;
            case StartDirection.Bottom: screenPos.y -= dis; break;
        }
        startPos = Camera.main.ScreenToWorldPoint(screenPos);
        return startPos;
    }

    public void BreakShotScreen()
    {
        isReading = false;
        // Snaps to targetPosition and reports EnterScreen or ExitScreen, according to isBack.
        transform.position = targetPosition;
        CommandType type = isBack ? CommandType.ExitScreen : CommandType.EnterScreen;
        ScenarioController.Instance.SetCommandDone(type);
    }

    public void ExitScreen(CommandExitScreen data)
    {
        moveSpeed = data.speed;
        // The exit target lies 700 screen pixels away from the current position, in the given
        // direction.
        targetPosition = CalculatePos(transform.position, (StartDirection)data.direction);
        isReading = true;
        isBack = true;
    }
    #endregion
}
