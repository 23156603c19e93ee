/*
 * Spawns a white piece from a prefab onto the tile this component sits on, registers it with
 * GameManager and links tile and piece both ways.
 */
using UnityEngine;
using Pieces.White;
using Managers;

namespace Map
{
    public class PieceSpawner : MonoBehaviour
    {
        public GameObject piecePrefeb;

        public void InstantiatePiece()
        {
            if (piecePrefeb != null)
            {
                // Parented to the spawner, so the piece starts at the tile's position before the
                // offset below.
                WhitePiece whitePiece = Instantiate(piecePrefeb, transform)
                    .GetComponent<WhitePiece>();
                GameManager.Instance.RegisterWhitePiece(whitePiece);

                // Needs a Tile on the same GameObject; the link lets CheckBlock see occupancy
                // through the tile's currentPiece.
                Tile tile = GetComponent<Tile>();
                tile.currentPiece = whitePiece;
                whitePiece.currentTile = tile;

                Vector3 transformVector = whitePiece.transform.position;
                transformVector.y += 0.5f;

                Quaternion rotation = Quaternion.Euler(new Vector3(35, -45, -31));
                whitePiece.transform.position = transformVector;
                whitePiece.transform.rotation = rotation;
            }
        }

    }

}
