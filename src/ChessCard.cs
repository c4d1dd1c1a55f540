using System;

/// <summary>
/// A card of the card-matching game: its picture and whether it lies open.
/// </summary>
[Serializable]
public class ChessCard
{
    public int Id;
    public string ResName;
    public bool IsOpen;
}
