// The Unity player's part: loads scene 0, then plays the commands read from standard input, one a line,
// until the input ends or the game quits.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Game game = new Game();
            string line;
            while (!Player.quit && (line = Console.ReadLine()) != null)
            {
                Console.Write(game.Do(line));
            }
        }
    }
}
