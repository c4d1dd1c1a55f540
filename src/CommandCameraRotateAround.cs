/*
 * Scenario command that hands its angle, speed and pivot position to the main camera's
 * rotate-around. With no main camera it finishes at once, and Break asks the camera to stop
 * rotating.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandCameraRotateAround : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public float angle;
    [OtomeImport(false, Order = 6)]
    public float speed;
    [OtomeImport(false, Order = 7)]
    public Vector3 rotatePosition;

    public CommandCameraRotateAround()
    {
        type = CommandType.CameraRotateAround;
    }

    public override void Execute()
    {
        CameraController camera = ScenarioController.Instance.MainCamera;
        if (camera != null)
            camera.CameraRotateAround(this);
        else
            State = CommandState.Done;
    }

    /// <summary>
    /// Does nothing when there is no main camera.
    /// </summary>
    public override void Break()
    {
        CameraController camera = ScenarioController.Instance.MainCamera;
        if (camera != null)
            camera.BreakRotateAround();
    }
}
