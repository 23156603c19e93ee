/*
 * Plays short command sequences from the prepare phase and checks their effects through
 * achievement ids, manager fields and objects found by path in the scene hierarchy.
 */
using System;
using System.IO;
using Example;
using Managers;
using Pieces.White;
using Xunit;

namespace Tests
{
    // What an upgrade, a deselect and the prepare timer set off, and what a refused upgrade leaves alone
    public class UpgradeSelectionAndTimerTests
    {
        [Fact]
        public void QueensPaidUpgradeWinsRoyalPlate()
        {
            Play.Run(Play.ToPrepare(), "tap 1 4", "click Canvas/QueenUI/Upgrade2");
            Assert.Contains(10, AchievementManager.Instance.achievementList);
        }

        [Fact]
        public void WaveStartedLateInThePreparePhaseDoesNotWinQuickStart()
        {
            Play.Run(Play.ToPrepare(), "wait 56", "click Canvas/HUD/NextWave");
            // Starting the wave after 56 seconds of the prepare phase still sets boci to 1, but it
            // must not add achievement 6.
            Assert.Equal(1, GameManager.Instance.boci);
            Assert.DoesNotContain(6, AchievementManager.Instance.achievementList);
        }

        [Fact]
        public void DeselectingARookStopsItsBlinking()
        {
            Game game = Play.ToPrepare();
            // Error output is captured while the rook is selected and deselected, and it is
            // restored before the asserts. Nothing may be written to it.
            TextWriter error = Console.Error;
            StringWriter written = new StringWriter();
            Console.SetError(written);
            Play.Run(game, "tap 1 1", "tap 5 5", "wait 1");
            Console.SetError(error);
            Assert.Null(GameManager.Instance.currentSelectedWhitePiece);
            Assert.Equal("", written.ToString());
        }

        [Fact]
        public void UpgradesClickedWithoutMoneyChangeNothing()
        {
            Game game = Play.ToPrepare();
            for (int i = 0; i < 6; i++)
            {
                game.Do("click Canvas/HUD/BuyMovePoint");
            }
            Play.Run(game, "tap 1 5", "click Canvas/KingUI/Upgrade1", "click Canvas/KingUI/Upgrade2", "click Canvas/KingUI/Upgrade3");
            WhiteKing king = Play.White<WhiteKing>();
            // Six move point purchases leave 2 of the starting 20. Every king upgrade is refused,
            // so the king's stats and upgrade flags keep their starting values.
            Assert.Equal(2, GameManager.Instance.currentMoney);
            Assert.Equal((5, 1f, 40, 1), (king.attackDamage, king.attackCoolDown, king.currentHealth, king.defence));
            Assert.Equal(new[] { false, false, false }, king.isUpgraded);
        }

        [Fact]
        public void KnightWithUpgradeOneShowsItsSkillRange()
        {
            Play.Run(Play.ToPrepare(), "drag Canvas/HUD/Deploy/Knight 2 2", "tap 2 2", "click Canvas/KnightUI/Upgrade1", "tap 2 2");
            // The second tap selects the upgraded knight, and the skill range object must then
            // appear under the knight on tile 2,2.
            Assert.NotNull(Game.Find("Board/Tile_2_2/White_Knight(Clone)/Eff_Knight_AtkRange_1/SkillRange"));
        }
    }
}
