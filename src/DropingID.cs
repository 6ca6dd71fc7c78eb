/// <summary>
/// A reward's drop type code (the present and drop tables' DropTypeCode), as itemFactory draws it.
/// </summary>
public enum DropingID
{
    Piece = 1,
    RarePiece = 2,
    Coin = 3,
    Back = 4,
    Card = 5,
    Item = 6,
    Bg = 8,
}
