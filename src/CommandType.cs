
/// <summary>
/// Kinds of scripted scene command, covering movement, camera, animation, effects, dialog, audio
/// and model control; None is zero and the rest count up from one.
/// </summary>
public enum CommandType
{
	None = 0,
	SetModelInfo,
	Move,
	Wait,
	CameraMove,
	CameraRotate,
	CameraShotCut,
	CameraFollow,
	PlayAnimation,
	ShowChoicesDialog,
	PlayEffect,
	StopEffect,
	FadeIn,
	FadeOut,
	SitDown,
	StandUp,
	HeadRotate,
	BodyRotate,
	Rotate,
	ShowExpression,
	InsertBranch,
	SwitchToTag,
	CreateModel,
	RemoveModel,
	CameraRotateAround,
	EnterScreen,
	ExitScreen,
	PlayAnimationEx,
	ComboAnimation,
	BGMControl,
	SoundEffect,
	PlayerLookAt,
	PositionByCamera,
	PlayCutScene,
	SwitchTexture,
	ShakeCamera,
	CaptureScreenShot
}
