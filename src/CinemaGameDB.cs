using UnityEngine;

/// <summary>
/// The scores of the cinema (card) mini game.
/// </summary>
public class CinemaGameDB : SingletonVirtualDataBase<CinemaGameDB>
{
    [DbField(DbFieldType.Single)]
    public CinemaGameScoreData Data = new CinemaGameScoreData();
}
