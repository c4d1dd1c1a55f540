/// <summary>
/// Groups animations by the part of the character they drive.
/// </summary>
public enum AnimType
{
	BodyAnim,
	FaceAnim,
	OtherAnim
}
