/// <summary>
/// The four overlay controls; the values run from 0 (BACK) to 3 (SETTINGS).
/// </summary>
public enum OverlayType
{
    BACK,
    INFO,
    VISIBILITY,
    SETTINGS
}
