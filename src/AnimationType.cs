/// <summary>
/// Body-or-face choice for animations, without the third kind that AnimType has.
/// </summary>
public enum AnimationType
{
	Body,
	Face
}
