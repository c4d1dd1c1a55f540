using System.Collections.Generic;

/// <summary>
/// The archive entries of the love note, each with one text per boyfriend (by boyfriend id - 1).
/// </summary>
public class BoyFriendArchiveDB : SingletonVirtualDataBase<BoyFriendArchiveDB>
{
    public List<BoyFriendArchive> ArchiveInfos = new List<BoyFriendArchive>();

    public override void ExportData(CSVReader reader)
    {
        base.ExportData(reader);
        foreach (BoyFriendArchive archive in ArchiveInfos)
        {
            archive.ExportData(reader);
            reader.EndRow();
        }
    }

    public override void ImportData(CSVReader reader)
    {
        ArchiveInfos.Clear();
        base.ImportData(reader);
    }

    protected override void ProcessData(CSVReader reader, int col)
    {
        BoyFriendArchive archive = new BoyFriendArchive();
        archive.ImportData(reader, col);
        ArchiveInfos.Add(archive);
    }
}
