/// <summary>
/// A grid item that exposes the reference-type data it was initialised with.
/// </summary>
public interface IWrapGridItem<TData> where TData : class
{
    TData InitData { get; }
}
