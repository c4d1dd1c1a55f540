/// <summary>
/// Audio clip categories numbered 0 to 2, with Music first.
/// </summary>
public enum ClipType
{
	Music,
	Sound,
	Voice
}
