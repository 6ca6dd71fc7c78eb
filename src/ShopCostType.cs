/// <summary>
/// What an exchange shop takes (the shop table's cost type code).
/// </summary>
public enum ShopCostType
{
    PEACE = 1,
    RARE_PEACE = 2,
    CHITOSE_CANDY = 3,
    CHITOSE_CANDY_WITH_CHARGE = 4,
    EVENT_POINT = 5,
    ITEM = 6,
    IP = 7,
    AP = 8,
}
