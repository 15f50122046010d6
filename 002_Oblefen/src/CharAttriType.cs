/// <summary>
/// The five feeling stats a princess quest can target (uFinTar1), in the order of the hero
/// feeling's iNumericalA to iNumericalE.
/// </summary>
public enum CharAttriType
{
    CA_INT = 1,
    CA_EDU,
    CA_STR,
    CA_DEX,
    CA_APP,
}
