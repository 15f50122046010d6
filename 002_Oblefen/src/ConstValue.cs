/// <summary>
/// Size of the 720x1280 portrait frame the windows are laid out in (MainScreen keeps its
/// background at least this large).
/// </summary>
public static class ConstValue
{
    public const int WIDTH = 720;
    public const int HIGHT = 1280;
}
