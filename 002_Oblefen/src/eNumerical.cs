/// <summary>
/// Which affinity stat a combine item's uAppointNumerical names: 0 none, 1 to 5 the stats A to E
/// of DB_HERO_FEELING, 6 favorability.
/// </summary>
public enum eNumerical : uint
{
    NIL = 0,
    A,
    B,
    C,
    D,
    E,
    Favorability,
}
