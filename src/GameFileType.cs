/// <summary>
/// Categories of game file, numbered 0 to 4.
/// </summary>
public enum GameFileType
{
	AssetBundles,
	Datas,
	Config,
	CapturePicture,
	NetDatas
}
