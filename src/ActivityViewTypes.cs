/// <summary>
/// The views of an activity, as ActivityViewData.ViewId numbers them.
/// </summary>
public enum ActivityEViewType
{
    ViewType_MainView = 1,
    ViewType_PopUpView = 2,
    ViewType_PopUp2View = 3,
}

public static class ActivityViewType
{
    /// <summary>
    /// The activity's description text (its main view).
    /// </summary>
    public const int Description = (int)ActivityEViewType.ViewType_MainView;
}
