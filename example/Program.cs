// Starts the game as the built game does, at scene 0, then reads the player's commands from
// standard input. Options: --data DIR (where the save file lives), --fresh (forget the save first).
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int data = Array.IndexOf(args, "--data");
            var dataPath = data >= 0 ? args[data + 1] : Path.Combine(Path.GetTempPath(), "game-data");
            Host.Start(dataPath, Array.IndexOf(args, "--fresh") >= 0);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Host.Run(line)) return;
            }
            Host.Run("quit");
        }
    }
}
