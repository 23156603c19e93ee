using System.Linq;
using Example;
using Managers;
using Pieces.White;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Plays as a player does, through the example's scenes
    static class Play
    {
        /// <summary>
        /// Commands run in order on the same game, so each one sees the state the last one left.
        /// </summary>
        public static Game Run(Game game, params string[] commands)
        {
            foreach (string command in commands)
            {
                game.Do(command);
            }
            return game;
        }

        // From the menu through both CGs and the tutorial, into the prepare phase
        public static Game ToPrepare(Game game = null)
        {
            return Run(game ?? new Game(), "click Canvas/Menu/Start", "wait 5.5", "click Canvas/Rules/Start", "wait 3.5", "click Canvas/Tutorial/OK", "wait 0.1");
        }

        public static T White<T>() where T : WhitePiece
        {
            // First throws when no white piece of type T is in the game.
            return GameManager.Instance.whitesInGame.OfType<T>().First();
        }
    }
}
