/*
 * Black rook that inherits all behaviour from BlackPiece unchanged.
 */
using UnityEngine;

namespace Pieces.Black
{
    public class BlackRook : BlackPiece
    {

    }
}
