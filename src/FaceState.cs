/// <summary>
/// Face state, either Normal at 0 or Talk.
/// </summary>
public enum FaceState
{
	Normal,
	Talk
}
