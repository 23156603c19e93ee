/*
 * Moves a black piece one square toward row 1 every moveInterval seconds and stops it to fight a
 * white piece in the way. Awake caches the BlackPiece, Start writes it into its starting tile, and
 * each step keeps the tile's currentPiece, the piece's currentTile and its position in step. When
 * blocked, the piece stores the white piece as currentTarget and remembers that tile; the target
 * is dropped once the tile holds something else.
 */
using UnityEngine;
using Map;
using Managers;
using Pieces.White;

namespace Pieces.Black
{
    public class EnemyMovement : MonoBehaviour
    {
        public float moveInterval = 1f;

        private BlackPiece blackPiece;
        private float moveTimer;
        private Tile blockingTile;

        private void Awake()
        {
            blackPiece = GetComponent<BlackPiece>();
        }

        private void Start()
        {
            blackPiece.currentTile.currentPiece = blackPiece;
        }

        /// <summary>
        /// 每隔一段时间向白方走一格，被白棋挡住则攻击它
        /// </summary>
        private void Update()
        {
            // 挡路的白棋走开了，就不再是目标
            if (blackPiece.currentTarget != null && blockingTile.currentPiece != blackPiece.currentTarget)
            {
                blackPiece.currentTarget = null;
            }
            // The timer is paused rather than reset here, so stepping resumes from the time
            // already gathered.
            if (!blackPiece.canAttack || blackPiece.currentTarget != null)
            {
                return;
            }
            moveTimer += Time.deltaTime;
            if (moveTimer < moveInterval)
            {
                return;
            }
            moveTimer = 0;

            Vector2Int nextPos = blackPiece.currentTile.coordination;
            nextPos.x -= 1;
            Tile nextTile;
            // A piece on row 1 has no tile at row 0, so it stays where it is.
            if (!GameManager.Instance.TileMap.TryGetValue(nextPos, out nextTile))
            {
                return;
            }
            if (nextTile.currentPiece is WhitePiece)
            {
                blackPiece.currentTarget = nextTile.currentPiece;
                blockingTile = nextTile;
            }
            else if (nextTile.currentPiece == null)
            {
                blackPiece.currentTile.currentPiece = null;
                nextTile.currentPiece = blackPiece;
                blackPiece.currentTile = nextTile;
                Vector3 newPosition = nextTile.transform.position;
                newPosition.y += 0.5f;
                transform.position = newPosition;
                AudioManager.Instance.PlayTargetFX(blackPiece.walkFX);
            }
        }
    }
}
