/*
 * White rook limited to straight moves along a row or column. CheckBlock walks the squares between
 * its tile and the target in GameManager.TileMap. Its upgrades extend range, add damage and cut
 * the cooldown. Each upgrade fires OnUpgrade for the rook-upgrade achievement, and the damage
 * upgrade also fires On2Dimension.
 */
using UnityEngine;
using Map;
using Managers;
using System;

namespace Pieces.White
{
    public class WhiteRook : WhitePiece
    {
        public Action OnUpgrade;
        public Action On2Dimension;
        /// <summary>
        /// Both achievement handlers are attached once in Start; OnDisable detaches them.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            if (AchievementManager.Instance != null)
            {
                OnUpgrade += AchievementManager.Instance.OnRookUpgrade;
                On2Dimension += AchievementManager.Instance.On2Dimension;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (AchievementManager.Instance != null && OnUpgrade != null)
            {
                OnUpgrade -= AchievementManager.Instance.OnRookUpgrade;
            }

            if (AchievementManager.Instance != null && On2Dimension != null)
            {
                On2Dimension -= AchievementManager.Instance.On2Dimension;
            }
        }

        public override bool CheckMoveRule(Tile targetTile)
        {
            if (targetTile == currentTile)
            {
                return false;
            }
            // Sharing a row or a column is the whole rule: from (1,4), the tile (1,7) passes and
            // (2,5) fails.
            if (currentTile.coordination.x == targetTile.coordination.x
                || currentTile.coordination.y == targetTile.coordination.y)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks from the square next to currentTile toward the target and stops before it; going
        /// from (1,4) to (1,7) it checks (1,5) and (1,6).
        /// </summary>
        public override bool CheckBlock(Tile targetTile)
        {
            int offsetX = targetTile.coordination.x - currentTile.coordination.x;
            int offsetY = targetTile.coordination.y - currentTile.coordination.y;

            int stepY = 0;
            int stepX = 0;

            if (offsetX == 0)
            {
                stepY = offsetY > 0 ? 1 : -1;
            }
            else if (offsetY == 0)
            {
                stepX = offsetX > 0 ? 1 : -1;
            }

            int x = currentTile.coordination.x + stepX;
            int y = currentTile.coordination.y + stepY;

            // || keeps the loop going while the moving coordinate differs, because the fixed one
            // already matches.
            while (x != targetTile.coordination.x || y != targetTile.coordination.y)
            {
                Vector2Int tempCoordination = new Vector2Int(x, y);
                if (GameManager.Instance.TileMap[tempCoordination].currentPiece != null)
                {
                    return false;
                }
                x += stepX;
                y += stepY;
            }
            return true;
        }

        public override void UpGrade1()
        {
            base.UpGrade1();

            if (isUpgraded[0])
            {
                for (int i = 12; i < RangeParent.childCount; i++)
                {
                    RangeParent.GetChild(i).gameObject.SetActive(true);
                }
                OnUpgrade?.Invoke();
            }
        }

        public override void UpGrade2()
        {
            base.UpGrade2();

            if (isUpgraded[1])
            {
                // Adds 4 to attackDamage and, unlike the other two upgrades, also reports
                // On2Dimension.
                attackDamage += 4;
                OnUpgrade?.Invoke();
                On2Dimension?.Invoke();
            }
        }

        public override void UpGrade3()
        {
            base.UpGrade3();

            if (isUpgraded[2])
            {
                // A 1.2-second cooldown becomes 0.9 seconds.
                attackCoolDown *= 0.75f;
                OnUpgrade?.Invoke();
            }
        }
    }
}
