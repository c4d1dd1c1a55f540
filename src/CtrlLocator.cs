/// <summary>
/// Lazily creates one ShareCtrl on first access and returns that same instance afterwards.
/// </summary>
public class CtrlLocator
{
    static ShareCtrl share;

    public static ShareCtrl Share
    {
        get
        {
            if (share == null)
            {
                share = new ShareCtrl();
            }

            return share;
        }
    }

}
