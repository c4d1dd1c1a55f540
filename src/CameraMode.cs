/// <summary>
/// Camera behaviour modes, with Normal at 0 and therefore the default.
/// </summary>
public enum CameraMode
{
	Normal,
	Move,
	Rotate,
	Follow,
	LookAt,
	RotateAround
}
