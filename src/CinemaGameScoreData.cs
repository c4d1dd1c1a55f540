using System.Collections.Generic;

/// <summary>
/// Cinema mini game scores: the score each level gives and the score each grade starts at.
/// </summary>
[System.Serializable]
public class CinemaGameScoreData
{
    public List<int> LevelScore = new List<int>();
    public List<int> GradeScore = new List<int>();
}
