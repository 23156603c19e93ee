/*
 * Player king that steps one tile in any of eight directions, only onto empty tiles, and mirrors
 * its health into a fill image every frame.
 */
using Managers;
using Pieces.Black;
using Map;
using UnityEngine;
using UnityEngine.UI;

namespace Pieces.White
{
    public class WhiteKing : WhitePiece
    {
        public Image hp;
        public override bool CheckMoveRule(Tile targetTile = null)
        {
            //是否是自己的位置
            if (targetTile == currentTile)
            {
                return false;
            }

            //判断是否米字移动
            if (Mathf.Abs(targetTile.coordination.x - currentTile.coordination.x) <= 1 && Mathf.Abs(targetTile.coordination.y - currentTile.coordination.y) <= 1)
            {
                return true;
            }

            return false;
        }

        public override bool CheckBlock(Tile targetTile = null)
        {
            if (targetTile.currentPiece != null)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// hp is looked up from GameManager here, so GameManager.Instance must already be set when
        /// the king wakes.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            hp = GameManager.Instance.GetHpTransform().GetComponent<Image>();
        }

        protected override void Update()
        {
            base.Update();
            // The float cast keeps the ratio fractional: 30 of 100 health gives 0.3 rather than 0.
            hp.fillAmount = (float)currentHealth / maxHealth;
        }

        public override void UpGrade1()
        {
            base.UpGrade1();
            if (isUpgraded[0])
            {
                attackDamage += 9999;
                // A 1.5-second cooldown, for example, becomes 3.
                attackCoolDown *= 2f;
            }
        }

        public override void UpGrade2()
        {
            base.UpGrade2();
            if (isUpgraded[1])
            {
                currentHealth += 50;
            }
        }

        public override void UpGrade3()
        {
            base.UpGrade3();
            if (isUpgraded[2])
            {
                defence += 5;
            }
        }
    }
}
