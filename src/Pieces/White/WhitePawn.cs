/*
 * Player pawn that moves one tile toward increasing x; the first upgrade also allows one-tile
 * sideways steps along y. Its block check never blocks, so only the occupied-target test in
 * WhitePiece.MoveToTarget can stop a legal step.
 */
using UnityEngine;

namespace Pieces.White
{
    public class WhitePawn : WhitePiece
    {
        private int stepCount;
        public override void MoveToTarget(Map.Tile targetTile)
        {
            base.MoveToTarget(targetTile);
        }
        private void StepCount()
        {
            stepCount+=1;
            if (stepCount>=2)
            {
                stepCount = 0;
            }
        }
        public override bool CheckMoveRule(Map.Tile targetTile = null)
        {
            //是否自己的位置
            if (targetTile == currentTile)
            {
                return false;
            }

            // Base UpGrade1 sets isUpgraded[0], so buying that upgrade is what widens the move set
            // here.
            if(isUpgraded[0])
            {
                // From (2,4) the upgraded pawn may go to (3,4), (2,3) or (2,5); a backward step to
                // (1,4) still fails.
                if (((targetTile.coordination.x - currentTile.coordination.x) == 1 && targetTile.coordination.y == currentTile.coordination.y)||((Mathf.Abs(targetTile.coordination.y - currentTile.coordination.y) == 1) && targetTile.coordination.x == currentTile.coordination.x))
                {
                    return true;
                }
                return false;
            }
            else if (((targetTile.coordination.x - currentTile.coordination.x) == 1 && targetTile.coordination.y == currentTile.coordination.y))
            {
                return true;
            }

            return false;
        }

        public override bool CheckBlock(Map.Tile targetTile = null)
        {
            return true;
        }
        public override void UpGrade1()
        {
            base.UpGrade1();
        }

        public override void UpGrade2()
        {
            base.UpGrade2();
            if (isUpgraded[1])
            {
                attackDamage += 3;
            }
        }

        public override void UpGrade3()
        {
            base.UpGrade3();
            if (isUpgraded[2])
            {
                attackCoolDown *= 0.75f;
            }
        }
    }
}
