/*
 * Grid cell holding its integer board coordinate and the piece currently standing on it.
 */
using UnityEngine;

namespace Map
{
    public class Tile : MonoBehaviour
    {
        public Vector2Int coordination;
        public Piece currentPiece;

    }
}
