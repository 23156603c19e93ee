/*
 * Diagonal-moving player piece that overrides the WhitePiece move checks and upgrades. Its move
 * rule accepts any tile with equal absolute x and y offsets, and its block check walks the
 * diagonal between the two tiles through GameManager's TileMap. Start hooks OnMengma to
 * AchievementManager, and the third upgrade raises it.
 */
using System;
using Managers;
using Map;
using UnityEngine;

namespace Pieces.White
{
    public class WhiteBishop : WhitePiece
    {
        public Action OnMengma;

        protected override void Start()
        {
            base.Start();
            if (AchievementManager.Instance != null)
            {
                OnMengma += AchievementManager.Instance.OnMengma;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (AchievementManager.Instance != null && OnMengma != null)
            {
                OnMengma -= AchievementManager.Instance.OnMengma;
            }
        }

        /// <summary>
        /// Equal offsets decide the move: from (2,2), both (5,5) and (0,4) pass, while (3,5) fails.
        /// </summary>
        public override bool CheckMoveRule(Tile targetTile = null)
        {
            //是否是自己的位置
            if (targetTile == currentTile)
            {
                return false;
            }
            //判断是否斜线移动
            if (Mathf.Abs(targetTile.coordination.x - currentTile.coordination.x) == Mathf.Abs(targetTile.coordination.y - currentTile.coordination.y))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// MoveToTarget short-circuits, so this runs only after CheckMoveRule passes, and the
        /// offsets are then equal and nonzero. The walk steps one tile diagonally at a time and
        /// stops before the target itself. From (2,2) to (5,5) it checks (3,3) and (4,4), and any
        /// occupied tile blocks the move.
        /// </summary>
        public override bool CheckBlock(Tile targetTile = null)
        {
            int xDis = targetTile.coordination.x - currentTile.coordination.x;

            int yDis = targetTile.coordination.y - currentTile.coordination.y;

            int xDisPN = xDis > 0 ? 1 : -1;

            int yDisPN = yDis > 0 ? 1 : -1;

            int beginningX = currentTile.coordination.x + xDisPN;
            int beginningY = currentTile.coordination.y + yDisPN;

            while (beginningX != targetTile.coordination.x && beginningY != targetTile.coordination.y)
            {
                Vector2Int checkerPos = new Vector2Int(beginningX, beginningY);
                if (GameManager.Instance.TileMap[checkerPos].currentPiece != null)
                {
                    return false;
                }

                beginningX += xDisPN;
                beginningY += yDisPN;
            }

            return true;
        }

        /// <summary>
        /// Turns on every range marker, which widens the squares that CheckInRange accepts.
        /// </summary>
        public override void UpGrade1()
        {
            base.UpGrade1();
            if (isUpgraded[0])
            {
                for (int i = 0; i < RangeParent.childCount; i++)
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
                attackDamage += 4;
            }
        }

        public override void UpGrade3()
        {
            base.UpGrade3();
            if (isUpgraded[2])
            {
                // A 2-second cooldown, for example, becomes 1.5.
                attackCoolDown *= 0.75f;
                OnMengma?.Invoke();
            }
        }
    }
}
