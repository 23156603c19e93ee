/*
 * Player piece with an L-shaped move: two tiles along one axis and one along the other. Its block
 * check looks at the single tile beside the knight along the two-tile leg, through GameManager's
 * TileMap. Its upgrades add range markers, faster attacks or more damage.
 */
using Map;
using Managers;
using Pieces.Black;
using UnityEngine;

namespace Pieces.White
{
    public class WhiteKnight : WhitePiece
    {
        public override bool CheckMoveRule(Tile targetTile = null)
        {
            //是否自己的位置
            if (targetTile == currentTile)
            {
                return false;
            }
            //判断是否日字移动
            if (Mathf.Abs(targetTile.coordination.x - currentTile.coordination.x) == 2 && Mathf.Abs(targetTile.coordination.y - currentTile.coordination.y) == 1)
            {
                return true;
            }

            if (Mathf.Abs(targetTile.coordination.x - currentTile.coordination.x) == 1 && Mathf.Abs(targetTile.coordination.y - currentTile.coordination.y) == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// MoveToTarget calls this only after CheckMoveRule passes, so exactly one offset has
        /// magnitude 2 and only one of the branches below tests a tile.
        /// </summary>
        public override bool CheckBlock(Tile targetTile = null)
        {
            int xOffset = targetTile.coordination.x - currentTile.coordination.x;
            int yOffset = targetTile.coordination.y - currentTile.coordination.y;

            // Vector2Int is a struct, so this is a copy, and adjusting it leaves currentTile's
            // coordination unchanged.
            Vector2Int blockCheckPos = currentTile.coordination;

            // A move from (3,3) to (5,4) checks (4,3). A move from (3,3) to (4,1) takes the
            // yOffset == -2 branch and checks (3,2).
            if (xOffset == 2)
            {
                blockCheckPos.x += 1;
                if (GameManager.Instance.TileMap[blockCheckPos].currentPiece != null)
                {
                    return false;
                }
            }
            else if (xOffset == -2)
            {
                blockCheckPos.x -= 1;
                if (GameManager.Instance.TileMap[blockCheckPos].currentPiece != null)
                {
                    return false;
                }
            }

            if (yOffset == 2)
            {
                blockCheckPos.y += 1;
                if (GameManager.Instance.TileMap[blockCheckPos].currentPiece != null)
                {
                    return false;
                }
            }
            else if (yOffset == -2)
            {
                blockCheckPos.y -= 1;
                if (GameManager.Instance.TileMap[blockCheckPos].currentPiece != null)
                {
                    return false;
                }
            }

            return true;
        }

        public override void UpGrade1()
        {
            base.UpGrade1();
            if (isUpgraded[0])
            {
                // Activates the range markers at child index 20 and above; earlier children keep
                // their current state.
                for (int i = 20; i < RangeParent.childCount; i++)
                {
                    RangeParent.GetChild(i).gameObject.SetActive(true);
                }
            }
        }

        public override void UpGrade2()
        {
            base.UpGrade2();
            if (isUpgraded[1])
            {
                attackCoolDown *= 0.75f;
            }
        }

        public override void UpGrade3()
        {
            base.UpGrade3();
            if (isUpgraded[2])
            {
                attackDamage += 4;
            }
        }
    }
}
