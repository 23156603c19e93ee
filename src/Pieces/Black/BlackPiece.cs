/*
 * Holds the behaviour shared by enemy pieces. On Awake each one adds itself to GameManager's
 * blackInGame list. Every frame it counts down its attack cooldown, then attacks the white king if
 * the king is in range, or else its current target. Range is a set of active child markers under
 * the piece's second child, each covering a one-unit square on the x-z plane. On death it fires
 * OnKill, which feeds AchievementManager's kill counter, then awards costToEarn and unregisters
 * from GameManager.
 */
using UnityEngine;
using Pieces.White;
using Map;
using Managers;
using System;

namespace Pieces.Black
{
    public class BlackPiece : Piece
    {
        public int costToEarn;

        public EnemyMovement enemyMovement;
        protected Transform RangeParent;
        public WhiteKing whiteKing;

        public Action OnKill;

        [Header("Sound Effect")]
        public AudioClip walkFX;
        public AudioClip attackFX;

        protected override void Awake()
        {
            base.Awake();
            if (!GameManager.Instance.blackInGame.Contains(this))
            {
                GameManager.Instance.blackInGame.Add(this);
            }
            // Range markers are expected under child index 1 of the piece.
            RangeParent = transform.GetChild(1);
            enemyMovement = GetComponent<EnemyMovement>();
            whiteKing = FindObjectOfType<WhiteKing>();
        }

        private void Start()
        {
            // The kill handler is attached once in Start and detached in OnDisable.
            if (AchievementManager.Instance != null)
            {
                OnKill += AchievementManager.Instance.KillCount;
            }
        }

        private void OnDisable()
        {
            if (OnKill != null && AchievementManager.Instance != null)
            {
                OnKill -= AchievementManager.Instance.KillCount;
            }
        }

        protected virtual void Update()
        {
            // The timer runs first, so a cooldown that reaches zero this frame allows an attack in
            // the same frame.
            AttackTimerUpdate();
            AttackUpdate();
        }

        protected virtual void AttackUpdate()
        {
            if (!canAttack) return;
            // The target is chosen again each frame before the cooldown check, and the king
            // replaces currentTarget whenever it stands inside any active range marker.
            targetToDeal = null;
            if (currentTarget != null)
            {
                targetToDeal = currentTarget;
            }
            if (whiteKing != null && CheckInRange(whiteKing.transform))
            {
                targetToDeal = whiteKing;
            }

            if (attackTimer > 0) return;

            if (targetToDeal != null)
            {
                attackTimer = attackCoolDown;
                AudioManager.Instance.PlayTargetFX(attackFX);
                Instantiate(attackEffectPrefeb, effectPoint);

                Instantiate(hitEffectPrefeb, targetToDeal.effectPoint);
                targetToDeal.TakeDamage(attackDamage);

                // Clearing both references stops later frames from attacking a dead target.
                if (targetToDeal.isDead)
                {
                    currentTarget = null;
                    targetToDeal = null;
                }
            }
        }

        protected virtual bool CheckInRange(Transform targetTransform)
        {
            for (int i = 0; i < RangeParent.childCount; i++)
            {
                if (RangeParent.GetChild(i).gameObject.activeSelf)
                {
                    Vector3 rangeTransformPosition = RangeParent.GetChild(i).position;
                    // The bounds are strict: with a marker at x=3, a target at x=3.4 is in range
                    // but one at exactly 3.5 is not; height is ignored.
                    if (targetTransform.position.x < rangeTransformPosition.x + 0.5f
                    && targetTransform.position.x > rangeTransformPosition.x - 0.5f
                    && targetTransform.position.z < rangeTransformPosition.z + 0.5f
                    && targetTransform.position.z > rangeTransformPosition.z - 0.5f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected virtual void AttackTimerUpdate()
        {
            attackTimer -= Time.deltaTime;
            // The clamp keeps the cooldown from going negative, so AttackUpdate's attackTimer > 0
            // test releases at exactly 0.
            if (attackTimer < 0)
            {
                attackTimer = 0;
            }
        }

        protected override void Die()
        {
            // Kill listeners run before the reward is paid and the piece is removed.
            if (OnKill != null)
            {
                OnKill();
            }
            GameManager.Instance.GetCost(costToEarn);
            GameManager.Instance.RemoveBlackPiece(this);
        }
    }
}
