/// <summary>
/// Who sent a mail.
/// </summary>
public class SenderInfo
{
    public string Name;

    public override string ToString()
    {
        return Name ?? string.Empty;
    }
}
