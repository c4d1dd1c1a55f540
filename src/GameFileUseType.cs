/// <summary>
/// File access modes, covering reads with or without logging and two kinds of write.
/// </summary>
public enum GameFileUseType
{
	Read,
	NoLogRead,
	Write,
	CreatePathWrite
}
