/*
 * Plays the example scenes through Game commands, one scenario per test, and checks GameManager,
 * AchievementManager and objects found by path. Tests start from a new Game or from the prepare
 * phase via Play.ToPrepare, then tap squares as row and column, click paths and wait in 0.05 s
 * frames. Every expected number follows from the names and starting values set in Scenes.
 */
using System.Linq;
using Example;
using Managers;
using Pieces.Black;
using Pieces.White;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

namespace Tests
{
    // One test for each thing the game does, played through the example's scenes
    public class GameTests
    {
        [Fact]
        public void StartLoadsTheRunningGameScene()
        {
            // "wait 0.9" runs 18 frames, well inside CG1's 5 s, and the extra 0.2 s brings the
            // first dialogue line.
            Game game = Play.Run(new Game(), "click Canvas/Menu/Start", "wait 0.9");
            Assert.Equal(1, Player.scene);
            Assert.Equal(64, GameManager.Instance.TileMap.Count);
            PlayableDirector cg1 = Game.Find("CG1").GetComponent<PlayableDirector>();
            Assert.True(cg1.time > 0 && cg1.time < cg1.duration);
            Assert.Null(Game.Find("Canvas/Dialogue/Line1(Clone)"));
            game.Do("wait 0.2");
            Assert.Contains("Canvas/Dialogue/Line1(Clone) \"Black King", game.Do("show"));
            // "jump" and "wait" are a word short, "tap 2" lacks a column, and "soon" is not a
            // number.
            Assert.All(new[] { "jump", "wait", "tap 2", "wait soon" }, command => Assert.Equal("can't read " + command + "\n", game.Do(command)));
        }

        [Fact]
        public void SixWavesBeatenShowTheWinScreenAndAWinWithNoLossIsFlawless()
        {
            Game game = Play.ToPrepare();
            for (int wave = 0; wave < 6; wave++)
            {
                // Each 25 s wait is 500 frames.
                Play.Run(game, "click Canvas/HUD/NextWave", "wait 25");
            }
            Assert.NotNull(Game.Find("Win(Clone)/Menu"));
            // All six starting whites still stand, so nothing was lost and Flawless (8) is
            // expected.
            Assert.Equal(6, GameManager.Instance.whitesInGame.Count);
            Assert.Contains(8, AchievementManager.Instance.achievementList);
        }

        [Fact]
        public void MenuOpensAndClosesItsPagesAndExitQuits()
        {
            Game game = new Game();
            foreach (string page in new[] { "Settings", "Achievements" })
            {
                game.Do("click Canvas/Menu/" + page);
                Assert.NotNull(Game.Find("Canvas/" + page));
                game.Do("click Canvas/" + page + "/Back");
                // Back deactivates the page, and Find skips inactive objects.
                Assert.Null(Game.Find("Canvas/" + page));
            }
            game.Do("click Canvas/Menu/Exit");
            Assert.True(Player.quit);
        }

        [Fact]
        public void SettingsSetTheScreenAndTheVolumes()
        {
            Game game = Play.Run(new Game(), "click Canvas/Menu/Settings", "choose Canvas/Settings/Resolution 3");
            Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
            game.Do("choose Canvas/Settings/Resolution 0");
            Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
            AudioSource music = Game.Find("Music").GetComponent<AudioSource>();
            game.Do("slide Canvas/Settings/Music 0.4");
            Assert.Equal((0.4f, 0.4f), (UISettingPanel.volumeMusic, music.volume));
            game.Do("slide Canvas/Settings/Effects 0.7");
            // The effects slider must leave the music source at 0.4.
            Assert.Equal((0.7f, 0.4f), (UISettingPanel.volumeFx, music.volume));
        }

        [Fact]
        public void AchievementsPageShowsWhatWasWon()
        {
            // The queen's upgrade wins Royal Plate (10); killing the king ends the game, so First
            // Blood (1) stays masked.
            Game game = Play.Run(Play.ToPrepare(), "tap 1 4", "click Canvas/QueenUI/Upgrade2");
            Play.White<WhiteKing>().TakeDamage(999);
            Play.Run(game, "click GameOver(Clone)/Menu", "click Canvas/Menu/Achievements", "wait 0.05");
            Assert.Equal(0, Player.scene);
            Assert.NotNull(Game.Find("Canvas/Achievements/Content/Item10/Name"));
            Assert.Null(Game.Find("Canvas/Achievements/Content/Item10/Mask"));
            Assert.NotNull(Game.Find("Canvas/Achievements/Content/Item1/Mask"));
        }

        [Fact]
        public void OpeningPlaysBothCGsThenTheTutorialAndTheHud()
        {
            Game game = Play.Run(new Game(), "click Canvas/Menu/Start", "wait 5.5");
            Assert.Equal(2, GameManager.Instance.blackInGame.Count);
            Play.Run(game, "click Canvas/Rules/Start", "wait 0.2");
            Assert.Empty(GameManager.Instance.blackInGame);
            Assert.Null(Game.Find("BlackInCG1"));
            Assert.Null(Game.Find("Canvas/Rules"));
            Assert.Null(Game.Find("Canvas/Tutorial"));
            // Three seconds is CG2's duration.
            game.Do("wait 3");
            Assert.NotNull(Game.Find("Canvas/Tutorial"));
            Assert.Equal(6, GameManager.Instance.whitesInGame.Count);
            Assert.Null(Game.Find("Canvas/HUD"));
            game.Do("click Canvas/Tutorial/OK");
            Assert.NotNull(Game.Find("Canvas/HUD/mine/Hp_1/Hp_2"));
            Assert.Null(Game.Find("Canvas/Tutorial"));
        }

        [Fact]
        public void PreparePhaseShowsTheTimerCountingDown()
        {
            Game game = Play.ToPrepare();
            Assert.True(GameManager.Instance.isPreparePhase);
            Assert.NotNull(Game.Find("Canvas/Timer"));
            float timer = GameManager.Instance.timer;
            game.Do("wait 2");
            Assert.Equal(timer - 2, GameManager.Instance.timer, 1);
            Play.Run(game, "click Canvas/HUD/NextWave", "wait 0.1");
            Assert.False(GameManager.Instance.isPreparePhase);
            Assert.Null(Game.Find("Canvas/Timer"));
        }

        [Fact]
        public void DeployPaysAndPlacesThePiece()
        {
            Play.Run(Play.ToPrepare(), "drag Canvas/HUD/Deploy/Pawn 2 1");
            // 20 minus the pawn's cost of 3.
            Assert.Equal(17, GameManager.Instance.currentMoney);
            WhitePawn pawn = Assert.IsType<WhitePawn>(GameManager.Instance.TileMap[new Vector2Int(2, 1)].currentPiece);
            Assert.Contains(pawn, GameManager.Instance.whitesInGame);
            Assert.Equal(0.5f, pawn.transform.position.y);
        }

        [Fact]
        public void ClickingAPieceSelectsItAndTheNextClickDeselects()
        {
            Game game = Play.Run(Play.ToPrepare(), "tap 1 1");
            WhiteRook rook = Play.White<WhiteRook>();
            Assert.Equal(rook, GameManager.Instance.currentSelectedWhitePiece);
            Assert.Equal("Select", rook.GetComponent<MeshRenderer>().material.name);
            Assert.NotNull(Game.Find("Canvas/RookUI"));
            Assert.NotNull(Game.Find("Board/Tile_1_1/White_Rook(Clone)/Eff_Rock_AtkRange_1"));
            Assert.NotNull(Game.Find("Board/Tile_1_1/White_Rook(Clone)/Eff_Rock_MoveRange_1"));
            // (5, 5) is off the rook's lines from (1, 1), and this tap is expected to deselect it.
            game.Do("tap 5 5");
            Assert.Null(GameManager.Instance.currentSelectedWhitePiece);
            Assert.Equal("Default", rook.GetComponent<MeshRenderer>().material.name);
            Assert.Null(Game.Find("Canvas/RookUI"));
            Assert.Null(Game.Find("Board/Tile_1_1/White_Rook(Clone)/Eff_Rock_AtkRange_1"));
        }

        [Fact]
        public void ClickingASquareMovesTheSelectedPieceForOneMovePoint()
        {
            Play.Run(Play.ToPrepare(), "tap 2 4", "tap 3 4", "wait 0.5");
            WhitePawn pawn = Assert.IsType<WhitePawn>(GameManager.Instance.TileMap[new Vector2Int(3, 4)].currentPiece);
            Assert.Null(GameManager.Instance.TileMap[new Vector2Int(2, 4)].currentPiece);
            Assert.Equal(9, GameManager.Instance.moveCost);
            Assert.Equal((3f, 4f), (pawn.transform.position.x, pawn.transform.position.z));
        }

        [Fact]
        public void BuyingAMovePointCostsThree()
        {
            Play.Run(Play.ToPrepare(), "click Canvas/HUD/BuyMovePoint");
            // One move point for 3 money: 10 + 1 and 20 - 3.
            Assert.Equal((11, 17), (GameManager.Instance.moveCost, GameManager.Instance.currentMoney));
        }

        [Fact]
        public void ThreeUpgradesArePaidOnceEachAndShown()
        {
            Game game = Play.Run(Play.ToPrepare(), "tap 2 4", "click Canvas/PawnUI/Upgrade1", "click Canvas/PawnUI/Upgrade2", "click Canvas/PawnUI/Upgrade3");
            WhitePawn pawn = (WhitePawn)GameManager.Instance.currentSelectedWhitePiece;
            Assert.Equal(new[] { true, true, true }, pawn.isUpgraded);
            // 20 - (3 + 2 + 2) = 13.
            Assert.Equal(13, GameManager.Instance.currentMoney);
            // The pawn starts with attack 3 and cooldown 1 from Scenes.
            Assert.Equal((6, 0.75f), (pawn.attackDamage, pawn.attackCoolDown));
            string screen = game.Do("show");
            Assert.Contains("Canvas/PawnUI/Property/Attack \"6\"", screen);
            Assert.Contains("Canvas/PawnUI/Property/CoolDown \"0.75\"", screen);
            // A bought upgrade's button is no longer interactable, so Do reports it instead of
            // clicking it.
            Assert.Equal("Canvas/PawnUI/Upgrade2 can't be clicked\n", game.Do("click Canvas/PawnUI/Upgrade2"));
        }

        [Fact]
        public void UpgradesGoThroughWithNoAchievementManager()
        {
            // The game scene played on its own, as from the editor
            Game game = new Game();
            // Destroyed before the game scene loads, so upgrades run with no manager instance.
            Object.Destroy(AchievementManager.Instance.gameObject);
            Play.Run(Play.ToPrepare(game), "tap 1 1", "click Canvas/RookUI/Upgrade2");
            Assert.Equal("Canvas/RookUI/Upgrade2 can't be clicked\n", game.Do("click Canvas/RookUI/Upgrade2"));
            Play.Run(game, "tap 1 4", "click Canvas/QueenUI/Upgrade1");
            Assert.Equal("Canvas/QueenUI/Upgrade1 can't be clicked\n", game.Do("click Canvas/QueenUI/Upgrade1"));
        }

        [Fact]
        public void NextWaveBringsItsPiecesAndRestoresMovePoints()
        {
            Game game = Play.Run(Play.ToPrepare(), "tap 2 4", "tap 3 4", "click Canvas/HUD/NextWave");
            Assert.Equal(2, GameManager.Instance.blackInGame.Count);
            // A move was spent, and starting a wave brings move points back to 10.
            Assert.Equal(10, GameManager.Instance.moveCost);
            string screen = game.Do("show");
            Assert.Contains("Canvas/HUD/Wave \"1\"", screen);
            Assert.Contains("Canvas/HUD/TotalEnemy \"2\"", screen);
            Assert.Contains("Canvas/HUD/Remaining \"02\"", screen);
        }

        [Fact]
        public void BlackPiecesAdvanceAndFightAndKillsPay()
        {
            // The pawn steps to (3, 5), right in the path of wave 1's pawn at (8, 5), which moves
            // once a second.
            Game game = Play.Run(Play.ToPrepare(), "tap 2 5", "tap 3 5", "click Canvas/HUD/NextWave", "wait 4");
            BlackPiece black = GameManager.Instance.blackInGame[0];
            Assert.True(black.currentTile.coordination.x < 8);
            Assert.Contains("walk", game.Do("show"));
            game.Do("wait 20");
            Assert.Empty(GameManager.Instance.blackInGame);
            // 20 plus 2 for each of wave 1's two pawns.
            Assert.Equal(24, GameManager.Instance.currentMoney);
            WhitePawn pawn = (WhitePawn)GameManager.Instance.TileMap[new Vector2Int(3, 5)].currentPiece;
            Assert.True(pawn.currentHealth < pawn.maxHealth);
            Assert.Equal(0, (pawn.maxHealth - pawn.currentHealth) % 2);
        }

        [Fact]
        public void KingsDeathShowsGameOverAndStopsEveryPiece()
        {
            Game game = Play.Run(Play.ToPrepare(), "click Canvas/HUD/NextWave", "wait 2");
            BlackPiece black = GameManager.Instance.blackInGame[0];
            Play.White<WhiteKing>().TakeDamage(999);
            // Recorded after the king dies, to show that the black piece no longer moves.
            Vector2Int square = black.currentTile.coordination;
            game.Do("wait 5");
            Assert.True(GameManager.Instance.kingIsDead);
            Assert.NotNull(Game.Find("GameOver(Clone)/Menu"));
            Assert.All(GameManager.Instance.whitesInGame.Cast<Piece>().Concat(GameManager.Instance.blackInGame), p => Assert.False(p.canAttack));
            Assert.Equal(square, black.currentTile.coordination);
        }

        [Fact]
        public void AchievementsAreWonFromTheGamesEvents()
        {
            Play.Run(Play.ToPrepare(), "tap 1 1", "click Canvas/RookUI/Upgrade1", "tap 1 4", "click Canvas/QueenUI/Upgrade1",
                "click Canvas/HUD/BuyMovePoint", "click Canvas/HUD/BuyMovePoint", "click Canvas/HUD/NextWave", "wait 20");
            // Rook upgrade (Castle, 0), queen upgrade (10), then 20 - 6 - 8 - 3 - 3 = 0 money
            // (Broke, 5), an early wave start (Quick Start, 6) and the first kill (1).
            Assert.Equal(new[] { 0, 10, 5, 6, 1 }, AchievementManager.Instance.achievementList);
        }

        [Fact]
        public void InTheGameSettingsOpenAndDestroyEnemyCounts()
        {
            Game game = Play.Run(Play.ToPrepare(), "click Canvas/HUD/Settings");
            Assert.NotNull(Game.Find("Canvas/Settings/Resolution"));
            game.Do("slide Canvas/Settings/Effects 0.3");
            // The in-game effects slider drives the AudioManager's own source.
            Assert.Equal(0.3f, AudioManager.Instance.GetComponent<AudioSource>().volume);
            Play.Run(game, "click Canvas/HUD/DestroyEnemy", "click Canvas/HUD/DestroyEnemy");
            Assert.Contains("Canvas/HUD/Destroyed \"Amount: 10\"", game.Do("show"));
        }
    }
}
