/*
 * Shows the attack, cool-down (up to two decimals), current/maximum health and defence of
 * GameManager's selected white piece in four Text fields, refreshed on every enable and on each
 * UpdateProperty call.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;
using Pieces.White;

namespace UI
{
    public class Property : MonoBehaviour
    {
        public Text attackText, coolDownText, healthText, defenceText;

        // 同一面板服务同类的所有棋子，显示时刷新
        private void OnEnable()
        {
            UpdateProperty();
        }

        public void UpdateProperty()
        {
            WhitePiece piece = GameManager.Instance.currentSelectedWhitePiece;
            attackText.text = piece.attackDamage.ToString();
            coolDownText.text = piece.attackCoolDown.ToString("0.##");
            healthText.text = piece.currentHealth + "/" + piece.maxHealth;
            defenceText.text = piece.defence.ToString();
        }
    }
}
