/// <summary>
/// Whether an effect belongs to the camera or to the scene.
/// </summary>
public enum EffectType
{
	CameraFX,
	SceneFX
}
