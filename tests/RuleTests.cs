/*
 * Checks the game's rules by playing from the menu into the prepare phase with Play.ToPrepare,
 * then issuing more commands or calling piece and manager methods directly, and reading the
 * outcome from the shared GameManager.Instance and AchievementManager.Instance. At looks tiles up
 * by board coordinate, and CanMove treats a target as reachable only when a white piece's move
 * rule and its block check both pass.
 */
using System.Linq;
using Example;
using Managers;
using Map;
using Pieces.Black;
using Pieces.White;
using UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The rules the game rests on, related cases grouped
    public class RuleTests
    {
        static Tile At(int x, int y)
        {
            return GameManager.Instance.TileMap[new Vector2Int(x, y)];
        }

        static bool CanMove(WhitePiece piece, int x, int y)
        {
            return piece.CheckMoveRule(At(x, y)) && piece.CheckBlock(At(x, y));
        }

        [Fact]
        public void EachWhitePieceMovesByItsRuleAndIsBlocked()
        {
            // Rook 1,1; knight 1,2; bishop 1,3; queen 1,4; king 1,5; pawns 2,4 and 2,5
            Game game = Play.Run(Play.ToPrepare(), "drag Canvas/HUD/Deploy/Knight 1 2");
            // Before any upgrade, the pawn at 2,4 may reach 3,4 but none of 2,3, 1,4 or 4,4.
            WhitePawn pawn = (WhitePawn)At(2, 4).currentPiece;
            Assert.Equal((true, false, false, false), (CanMove(pawn, 3, 4), CanMove(pawn, 2, 3), CanMove(pawn, 1, 4), CanMove(pawn, 4, 4)));
            WhiteKnight knight = Play.White<WhiteKnight>();
            Assert.Equal((true, false), (CanMove(knight, 3, 3), CanMove(knight, 3, 2)));
            WhiteBishop bishop = Play.White<WhiteBishop>();
            Assert.Equal((true, false, false), (CanMove(bishop, 2, 2), CanMove(bishop, 3, 5), CanMove(bishop, 2, 3)));
            WhiteRook rook = Play.White<WhiteRook>();
            Assert.Equal((true, false, false), (CanMove(rook, 5, 1), CanMove(rook, 1, 4), CanMove(rook, 2, 2)));
            WhiteQueen queen = Play.White<WhiteQueen>();
            Assert.Equal((true, true, false, false, false), (CanMove(queen, 2, 3), CanMove(queen, 3, 2), CanMove(queen, 3, 6), CanMove(queen, 3, 4), CanMove(queen, 3, 5)));
            WhiteKing king = Play.White<WhiteKing>();
            Assert.Equal((true, false, false), (CanMove(king, 2, 6), CanMove(king, 3, 5), CanMove(king, 2, 5)));

            // The knight's leg blocked; the pawn after upgrade 1 steps sideways but not onto a piece
            Play.Run(game, "drag Canvas/HUD/Deploy/Pawn 2 2", "tap 2 4", "click Canvas/PawnUI/Upgrade1");
            // The pawn just deployed at 2,2 stands on the knight's leg between 1,2 and 3,3, so the
            // jump that passed before now fails.
            Assert.False(CanMove(knight, 3, 3));
            Assert.Equal((true, true, false), (CanMove(pawn, 2, 3), CanMove(pawn, 3, 4), CanMove(pawn, 3, 5)));
            // 2,5 holds the other pawn, so the move is refused, the pawn stays on 2,4 and the ten
            // move points are untouched.
            pawn.MoveToTarget(At(2, 5));
            Assert.Equal((pawn, 10), (At(2, 4).currentPiece, GameManager.Instance.moveCost));

            // No move points, no move
            GameManager.Instance.DrainMovementCost(10);
            Play.Run(game, "tap 2 4", "tap 3 4");
            Assert.Equal(pawn, At(2, 4).currentPiece);
        }

        [Fact]
        public void MoneyAndMovePointsArePaidOnlyWhenThereIsEnough()
        {
            Play.ToPrepare();
            GameManager game = GameManager.Instance;
            // Money starts at 20. A charge of 21 is refused and leaves it at 20, a charge of 20
            // leaves 0, and adding 150 to 0 is expected to stop at 99. Move points start at 10 and
            // follow the same all-or-nothing rule.
            Assert.False(game.CheckCost(21));
            Assert.Equal(20, game.currentMoney);
            Assert.True(game.CheckCost(20));
            Assert.Equal(0, game.currentMoney);
            game.GetCost(150);
            Assert.Equal(99, game.currentMoney);
            Assert.False(game.DrainMovementCost(11));
            Assert.True(game.DrainMovementCost(10));
            Assert.Equal(0, game.moveCost);
        }

        [Fact]
        public void DeployIsRefusedOffRowsOneAndTwoOnAPieceWithoutMoneyAndInAWave()
        {
            // Each list must be refused on a fresh prepare phase: a row other than one and two, an
            // occupied tile, too little money, a running wave, and the tile the queen has just
            // moved onto.
            string[][] refused =
            {
                new[] { "drag Canvas/HUD/Deploy/Pawn 3 1" },
                new[] { "drag Canvas/HUD/Deploy/Pawn 1 1" },
                Enumerable.Repeat("click Canvas/HUD/BuyMovePoint", 6).Append("drag Canvas/HUD/Deploy/Pawn 2 1").ToArray(),
                new[] { "click Canvas/HUD/NextWave", "wait 0.1", "drag Canvas/HUD/Deploy/Pawn 2 1" },
                new[] { "tap 1 4", "tap 2 3", "drag Canvas/HUD/Deploy/Pawn 2 3" },
            };
            foreach (string[] commands in refused)
            {
                Play.Run(Play.ToPrepare(), commands);
                Assert.Equal(6, GameManager.Instance.whitesInGame.Count);
                // Only the purchase case has seven commands, and its six move point purchases
                // leave 2 of the starting 20. Every other case must leave the full 20, and 6 is
                // the number of white pieces the prepare phase starts with.
                Assert.Equal(commands.Length == 7 ? 2 : 20, GameManager.Instance.currentMoney);
            }
        }

        [Fact]
        public void BlackPieceHitsOnlyTheKingInItsRangeOrThePieceInItsWay()
        {
            Game game = Play.Run(Play.ToPrepare(), "click Canvas/HUD/NextWave", "wait 0.1");
            WhiteKing king = Play.White<WhiteKing>();
            BlackPiece black = (BlackPiece)At(8, 5).currentPiece;

            // The king on a square of its range for a moment, then out of it
            black.transform.position = king.transform.position + new Vector3(1, 0, 1);
            game.Do("wait 0.1");
            black.transform.position = At(8, 5).transform.position + new Vector3(0, 0.5f, 0);
            game.Do("wait 3");
            Assert.Equal(38, king.currentHealth);

            // A bishop in its way is hit until it steps aside
            int x = black.currentTile.coordination.x;
            // The bishop is added directly at x - 1 in row 5, the black piece's row, without the
            // deploy drag or its cost.
            GameManager.Instance.AddWhitePiece(Game.Find("Canvas/HUD/Deploy/Bishop").GetComponent<DeployButton>().PurchaseInfo.piecePrefeb, At(x - 1, 5));
            WhiteBishop bishop = (WhiteBishop)At(x - 1, 5).currentPiece;
            game.Do("wait 1.5");
            Assert.True(bishop.currentHealth < bishop.maxHealth);
            // Once the bishop is out of row 5, its health must stay the same for three seconds.
            bishop.MoveToTarget(At(x - 2, 6));
            int health = bishop.currentHealth;
            game.Do("wait 3");
            Assert.Equal(health, bishop.currentHealth);
        }

        [Fact]
        public void DamageLessDefenceKillsOnceAndPays()
        {
            Play.Run(Play.ToPrepare(), "click Canvas/HUD/NextWave", "wait 0.1");
            WhitePawn pawn = (WhitePawn)At(2, 4).currentPiece;
            pawn.TakeDamage(0);
            pawn.TakeDamage(5);
            Assert.Equal(26, pawn.currentHealth);
            BlackPiece black = GameManager.Instance.blackInGame[0];
            // The second full-health hit lands on a dead piece and must not pay or count again, so
            // money goes from 20 to 22 and the kill count to 1. Unity's overloaded equality makes
            // the destroyed piece compare equal to null.
            black.TakeDamage(black.maxHealth);
            black.TakeDamage(black.maxHealth);
            Assert.True(black.isDead);
            Assert.DoesNotContain(black, GameManager.Instance.blackInGame);
            Assert.True(black == null);
            Assert.Equal((22, 1), (GameManager.Instance.currentMoney, AchievementManager.Instance.killCount));
        }
    }
}
