/// <summary>
/// Observer that is notified with a subject object and a value, and described by PropInfo metadata.
/// </summary>
public interface IStateObserver
{
    void Notify(object subjectObj, object val);
    string SubjectClassName { get; }
    PropInfo SubjectPropInfo { get; }
    PropInfo ObjectLimitInfo { get; }
}
