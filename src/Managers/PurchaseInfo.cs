/*
 * Serializable data for one purchase: its followMouse object, its piecePrefeb and an integer cost.
 */
using UnityEngine;

namespace Managers
{
    [System.Serializable]
    public class PurchaseInfo
    {
        public GameObject followMouse;
        public GameObject piecePrefeb;
        public int cost;
    }
}
