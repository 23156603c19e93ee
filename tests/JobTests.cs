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
    // One test a job of the game, played through the example's scenes
    public class JobTests
    {
        [Fact]
        public void StartLoadsTheRunningGameScene()
        {
            Game game = Play.Run(new Game(), "click Canvas/Menu/Start", "wait 0.9");
            Assert.Equal(1, Player.scene);
            Assert.Equal(64, GameManager.Instance.TileMap.Count);
            PlayableDirector cg1 = Game.Find("CG1").GetComponent<PlayableDirector>();
            Assert.True(cg1.time > 0 && cg1.time < cg1.duration);
            Assert.Null(Game.Find("Canvas/Dialogue/Line1(Clone)"));
            game.Do("wait 0.2");
            Assert.Contains("Canvas/Dialogue/Line1(Clone) \"Black King", game.Do("show"));
        }

        [Fact]
        public void SixWavesBeatenShowTheWinScreenAndAWinWithNoLossIsFlawless()
        {
            Game game = Play.ToPrepare();
            for (int wave = 0; wave < 6; wave++)
            {
                Play.Run(game, "click Canvas/HUD/NextWave", "wait 25");
            }
            Assert.NotNull(Game.Find("Win(Clone)/Menu"));
            Assert.Equal(6, GameManager.Instance.whitesInGame.Count);
            Assert.Contains(8, AchievementManager.Instance.achievementList);
        }
    }
}
