/*
 * Base class for board pieces, holding their tile, combat values, targets and effect assets. Awake
 * sets health to maxHealth, and TakeDamage lowers it and calls the subclass's Die once, guarded by
 * isDead, when health reaches zero or less.
 */
using UnityEngine;
using Map;

public abstract class Piece : MonoBehaviour
{
    public Tile currentTile;
    public int maxHealth;
    public int currentHealth;
    public int attackDamage;
    public int defence;
    public float attackCoolDown;
    public float attackTimer;
    public bool canAttack = true;
    public bool isDead;
    public Piece currentTarget;
    public Piece targetToDeal;

    [Header("Effects")]
    public Transform effectPoint;
    public GameObject attackEffectPrefeb;
    public GameObject hitEffectPrefeb;
    public GameObject[] dieEffect = new GameObject[2];
    public AudioClip[] dieFX = new AudioClip[2];

    protected virtual void Awake()
    {
        currentHealth = maxHealth;
    }

    /// <summary>
    /// 受到伤害，防御抵消部分伤害
    /// </summary>
    public void TakeDamage(int damage)
    {
        // Damage 10 against defence 3 removes 7, and damage at or below defence removes nothing.
        currentHealth -= Mathf.Max(damage - defence, 0);
        if (currentHealth <= 0 && !isDead)
        {
            isDead = true;
            Die();
        }
    }

    protected abstract void Die();
}
