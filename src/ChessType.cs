/// <summary>
/// Lists the six chess piece kinds as named values.
/// </summary>
public enum ChessType
{
    Bishop,King,Knight,Pawn,Queen,Rook
}
