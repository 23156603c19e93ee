/*
 * Black pawn that inherits all behaviour from BlackPiece unchanged.
 */
using UnityEngine;

namespace Pieces.Black
{
    public class BlackPawn : BlackPiece
    {

    }
}
