/// <summary>
/// Settings that hold for the whole game, read where a screen is laid out. Nothing in the client
/// changes them, so each keeps its default.
/// </summary>
public class GlobalSetting
{
    // Shows the CN channel's login layout outside the CH country.
    public bool m_OpenCNChannel = false;
}
