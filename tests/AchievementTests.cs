/*
 * Calls the menu scene's achievement manager directly and checks that each award lands in
 * achievementList exactly once and in order. "wait 0.1" runs two 0.05 s frames first. Kills 1, 10,
 * 17 and 100 add numbers 1 to 4, near-miss calls add nothing, and the money, countdown, death and
 * game-over checks add 5, 6 and 7 only once despite being repeated.
 */
using Example;
using Managers;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        [Fact]
        public void EachAchievementComesAtItsThresholdOnce()
        {
            new Game().Do("wait 0.1");
            AchievementManager manager = AchievementManager.Instance;
            int[] thresholds = { 1, 10, 17, 100 };
            for (int kill = 1; kill <= 100; kill++)
            {
                manager.KillCount();
                for (int i = 0; i < thresholds.Length; i++)
                {
                    Assert.Equal(kill >= thresholds[i], manager.achievementList.Contains(i + 1));
                }
            }
            manager.MoneyCheck(1);
            manager.CountDownCheck(34.9f);
            manager.OverCheck();
            Assert.Equal(new[] { 1, 2, 3, 4 }, manager.achievementList);
            for (int i = 0; i < 2; i++)
            {
                manager.MoneyCheck(0);
                manager.CountDownCheck(35);
                manager.DieCount();
                manager.OverCheck();
            }
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, manager.achievementList);
        }
    }
}
