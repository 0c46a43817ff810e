namespace MiraTo.M3DUI.Profile.D2
{
    /// <summary>
    /// The D2 profile palette's result panel: the shared profile result panel.
    /// </summary>
    public class ProfileValueControl : MiraTo.M3DUI.Profile.ProfileValueControl
    {
    }

    /// <summary>
    /// The D2 profile palette's comparison panel: the shared comparison result panel.
    /// </summary>
    public class ProfileComparisonValueControl : MiraTo.M3DUI.Profile.ProfileComparisonValueControl
    {
    }
}
