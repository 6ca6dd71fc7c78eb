/// <summary>
/// A drop table row's type code, for the kinds that the exchange shop tells apart.
/// </summary>
public enum DropCategories
{
    ITEM = 6,
    BACKGROUND_SET = 8,
}
