/// <summary>
/// Six categories numbered from 1, so the default value 0 matches none of them.
/// </summary>
public enum AchiClassify
{
	Travel = 1,
	Clothing,
	Grow,
	Fashion,
	Design,
	Loving
}
