/// <summary>
/// A hero group's faction (cGroup of the hero group data), 0 for none; the values HeroDetailWnd
/// and NewHeroWnd read.
/// </summary>
public enum EBaseFlavor
{
    NONE = 0,
    Human = 1,
    Beast = 2,
    Knight = 3,
    Mech = 4,
    Ghost = 5,
}
