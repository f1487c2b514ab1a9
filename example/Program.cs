/*
 * Reads commands from standard input, one per line, and runs each through Game until the game ends
 * or input runs out, reporting failures on standard error and carrying on.
 */
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The environment variable, when set, overrides Unity's persistent data path.
            string saveDir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Application.persistentDataPath;
            Game game = new Game(saveDir, Console.Out);
            Console.Error.WriteLine("save file: " + Path.Combine(saveDir, "SaveFile.es3"));
            string line;
            while (!game.ended && (line = Console.ReadLine()) != null)
            {
                try { game.Run(line); }
                catch (Exception e) { Console.Error.WriteLine("bad command: " + e.Message); }
            }
            // End of input closes the window like quit.
            game.Run("quit");
            return 0;
        }
    }
}
