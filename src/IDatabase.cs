/// <summary>
/// Contract for a data store that imports and exports its contents through a CSVReader.
/// </summary>
public interface IDatabase
{
    void ExportData(CSVReader reader);
    void ImportData(CSVReader reader);
}
