/*
 * Shared behaviour for player pieces. Each frame, Update lowers the attack timer, slides the piece
 * toward the tile it last moved to, then attacks the first enemy in range. Range is the set of
 * active markers under the second child transform, each covering a one-unit square in x and z.
 * Moves run through MoveToTarget, which consults the subclass overrides CheckMoveRule and
 * CheckBlock and then GameManager's movement cost. Upgrades set isUpgraded flags that subclasses
 * read to apply their bonuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Managers;
using Map;
using Pieces.Black;
using Tools;
using UnityEngine;

namespace Pieces.White
{
    public class WhitePiece : Piece
    {
        public bool[] isUpgraded;
        public int[] upgradeCost;
        public int movementCost;
        public int purchaseCost;
        public bool beRemoved;
        private Tile targetTileToMove;

        public Queue<BlackPiece> MyBlackQueue;

        protected Transform RangeParent;

        public Action OnDeath;
        [Header("Sound Effects")]
        public AudioClip walkFX;
        public AudioClip attackFX;

        protected override void Awake()
        {
            base.Awake();
            // The range markers must be the second child of the piece's transform, because
            // CheckInRange and the subclass upgrades both index into it.
            RangeParent = transform.GetChild(1);
            // Every piece starts unupgraded, and upgradeCost needs at least three entries.
            isUpgraded = new bool[3];
            MyBlackQueue = new Queue<BlackPiece>();
        }

        protected virtual void Start()
        {
            if (AchievementManager.Instance != null)
            {
                OnDeath += AchievementManager.Instance.DieCount;
            }
        }
        protected virtual void OnDisable()
        {
            if (OnDeath != null && AchievementManager.Instance != null)
            {
                OnDeath -= AchievementManager.Instance.DieCount;
            }
        }
        protected virtual void Update()
        {
            AttackTimerUpdate();
            MoveUpdate(targetTileToMove);
            AttackUpdate();
        }

        protected virtual void AttackUpdate()
        {
            if (!canAttack)
                return;

            // targetToDeal keeps the last enemy found, even on frames with none in range, and is
            // checked against range again before any damage.
            currentTarget = GetTargetInRange();

            if (currentTarget != null)
            {
                targetToDeal = currentTarget;
            }

            if (attackTimer > 0)
            {
                return;
            }

            if (targetToDeal != null && CheckInRange(targetToDeal.transform))
            {
                attackTimer = attackCoolDown;
                AudioManager.Instance.PlayTargetFX(attackFX);
                Instantiate(attackEffectPrefeb, effectPoint);
                Instantiate(hitEffectPrefeb, targetToDeal.effectPoint);

                targetToDeal.TakeDamage(attackDamage);

                // Clearing both references after a kill lets the next frame pick a fresh target.
                if (targetToDeal.isDead)
                {
                    currentTarget = null;
                    targetToDeal = null;
                }
            }
        }

        protected virtual void AttackTimerUpdate()
        {
            attackTimer -= Time.deltaTime;
            // Clamps at zero: a timer of 0.1 with a 0.3-second frame would go to -0.2, so it
            // becomes 0.
            if (attackTimer < 0)
            {
                attackTimer = 0;
            }
        }

        /// <summary>
        /// Returns the first enemy, in GameManager's blackInGame order, whose position lies in
        /// range, or null when none does.
        /// </summary>
        protected virtual BlackPiece GetTargetInRange()
        {
            List<BlackPiece> queue = new List<BlackPiece>();
            foreach (var blackPiece in GameManager.Instance.blackInGame)
            {
                if (CheckInRange(blackPiece.transform) && !queue.Contains(blackPiece))
                {
                    queue.Add(blackPiece);
                }
            }

            if (queue.Count > 0)
            {
                return queue[0];
            }

            return null;
        }

        /// <summary>
        /// Enqueues newly in-range enemies, then drops entries from the front until the head is in
        /// range or the queue is empty.
        /// </summary>
        protected virtual void TargetQueueUpdate()
        {
            foreach (var blackPiece in GameManager.Instance.blackInGame)
            {
                if (CheckInRange(blackPiece.transform) && !MyBlackQueue.Contains(blackPiece))
                {
                    MyBlackQueue.Enqueue(blackPiece);
                }
            }

            while (MyBlackQueue.Count > 0)
            {
                if (CheckInRange(MyBlackQueue.Peek().transform))
                {
                    break;
                }

                MyBlackQueue.Dequeue();
            }

        }

        protected virtual bool CheckInRange(Transform targetTransform)
        {

            for (int i = 0; i < RangeParent.childCount; i++)
            {
                if (RangeParent.GetChild(i).gameObject.activeSelf)
                {
                    Vector3 vector3 = RangeParent.GetChild(i).position;

                    // The bounds are strict and y is ignored. With a marker at x 2, z 3, a target
                    // at x 2.4, z 3.2 is in range, but one at x 2.5 is not.
                    if (targetTransform.position.x < vector3.x + 0.5f && targetTransform.position.x > vector3.x - 0.5f
                        && targetTransform.position.z < vector3.z + 0.5f && targetTransform.position.z > vector3.z - 0.5f)
                    {
                        return true;
                    }
                }
            }

            return false;

        }


        protected override void Die()
        {
            OnDeath?.Invoke();
            GameManager.Instance.RemoveWhitePiece(this);
        }
        public virtual void MoveToTarget(Tile targetTile)
        {
            // The conditions short-circuit from left to right, so DrainMovementCost is called only
            // after the rule, block and empty-target checks all pass.
            if (CheckMoveRule(targetTile) && CheckBlock(targetTile) && targetTile.currentPiece == null && GameManager.Instance.DrainMovementCost(movementCost))
            {
                AudioManager.Instance.PlayTargetFX(walkFX);

                targetTileToMove = targetTile;

                // Tile ownership moves at once; the transform catches up over later frames in
                // MoveUpdate.
                currentTile.currentPiece = null;
                targetTile.currentPiece = this;
                currentTile = targetTile;

            }
            else
            {
                GameManager.Instance.DeselectPiece();
            }
        }

        void MoveUpdate(Tile targetTile)
        {
            if (targetTile == null)
            {
                return;
            }

            Vector3 newPosition = targetTile.transform.position;

            newPosition.y += 0.5f;

            // Moves at 10 units per second toward a point half a unit above the tile. The target
            // stays set after arrival, so later calls are no-ops.
            transform.position = Vector3.MoveTowards(transform.position, newPosition, 10 * Time.deltaTime);
        }

        public virtual bool CheckMoveRule(Tile targetTile = null)
        {
            return false;
        }

        public virtual bool CheckBlock(Tile targetTile = null)
        {
            return false;
        }

        public virtual void UpGrade1()
        {
            if (isUpgraded[0])
            {
                return;
            }
            // The flag is set only when GameManager.CheckCost accepts the price; an already-set
            // flag returns before asking.
            if (GameManager.Instance.CheckCost(upgradeCost[0]))
            {
                isUpgraded[0] = true;
            }
        }

        public virtual void UpGrade2()
        {
            if (isUpgraded[1])
            {
                return;
            }
            if (GameManager.Instance.CheckCost(upgradeCost[1]))
            {
                isUpgraded[1] = true;
            }
        }

        public virtual void UpGrade3()
        {
            if (isUpgraded[2])
            {
                return;
            }
            if (GameManager.Instance.CheckCost(upgradeCost[2]))
            {
                isUpgraded[2] = true;
            }
        }

    }
}
