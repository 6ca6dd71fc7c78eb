/// <summary>
/// A drop table row's type code (DropTableDataByGroupIDandNo "DropTypeCode"), as the reward windows
/// read it: 1 piece, 2 rare piece, 3 crown star, 4 coin, 5 card, 6 item; 10 the gem wheel.
/// </summary>
public enum PRESENT_DROPTABLE_TYPE_CODE_ENUM
{
    piece = 1,
    glitter_piece = 2,
    crown = 3,
    a_gem = 4,
    cards_with_memories = 5,
    item = 6,
    diamond = 10,
}
