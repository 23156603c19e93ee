/*
 * Keeps a record of unlocked achievements as integer IDs in achievementList, along with kill and
 * death counters fed by game events. Pieces attach KillCount, OnRookUpgrade, On2Dimension and
 * OnRoyalPlate to their own Action delegates, and other callers pass money, time or death state
 * into the check methods. Each check adds its ID only when it is absent, so triggering it again
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Tools;

namespace Managers
{
    public class AchievementManager : Singleton<AchievementManager>
    {
        [Header("成就计数器")]
        public int killCount;
        public int dieCount;

        /// <summary>
        /// IDs in unlock order; Contains is checked before every Add, so each ID appears at most
        /// once.
        /// </summary>
        public List<int> achievementList;
        protected override void Awake()
        {
            base.Awake();
            // Keeps this object, with its counters and list, alive across scene loads.
            DontDestroyOnLoad(gameObject);

            achievementList = new List<int>();

            killCount = 0;
            dieCount = 0;
        }

        /// <summary>
        /// Each threshold is compared with ==, so it fires only on the exact call that reaches it;
        /// the tenth call makes killCount 10 and adds ID 2, and the eleventh adds nothing.
        /// </summary>
        public void KillCount()
        {
            killCount++;

            if (killCount == 1)
            {
                if (!achievementList.Contains(1))
                {
                    achievementList.Add(1);
                }
            }
            if (killCount == 10)
            {
                if (!achievementList.Contains(2))
                {
                    achievementList.Add(2);
                }
            }
            if (killCount == 17)
            {
                if (!achievementList.Contains(3))
                {
                    achievementList.Add(3);
                }
            }
            if (killCount == 100)
            {
                if (!achievementList.Contains(4))
                {
                    achievementList.Add(4);
                }
            }
        }

        public void MoneyCheck(int money)
        {
            if (money == 0)
            {
                if (!achievementList.Contains(5))
                {
                    achievementList.Add(5);
                }

            }
        }

        public void CountDownCheck(float time)
        {
            // The threshold is inclusive: a time of exactly 35 adds ID 6.
            if (time >= 35)
            {
                if (!achievementList.Contains(6))
                {
                    achievementList.Add(6);
                }
            }
        }

        public void DieCount()
        {
            dieCount++;
        }

        public void OverCheck()
        {
            // Only exactly one recorded death unlocks ID 7; zero deaths or two deaths add nothing.
            if (dieCount == 1)
            {
                if (!achievementList.Contains(7))
                {
                    achievementList.Add(7);
                }
            }
        }

        public void OnRookUpgrade()
        {
            if (!achievementList.Contains(0))
            {
                achievementList.Add(0);
            }
        }

        public void OnVictory()
        {
            // ID 8 needs dieCount to still be 0 when victory is reported.
            if (dieCount == 0)
            {
                if (!achievementList.Contains(8))
                {
                    achievementList.Add(8);
                }
            }
        }

        public void OnRoyalPlate()
        {
            if (!achievementList.Contains(10))
            {
                achievementList.Add(10);
            }
        }

        public void On2Dimension()
        {
            if (!achievementList.Contains(11))
            {
                achievementList.Add(11);
            }
        }

        public void OnMengma()
        {
            if (!achievementList.Contains(12))
            {
                achievementList.Add(12);
            }
        }
    }
}
