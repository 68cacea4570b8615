// The start: a short console host that does Unity's part for the project's scripts.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GamePlayer
{
    // Starts at SplashScene and runs frames about 60 a second; each line of standard input is executed
    // between frames (see UnityEngine.Player.Execute). Exits at the end of input or on Application.Quit.
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            string assets = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory);
            if (assets == null)
            {
                Console.Error.WriteLine("Cannot find the repository's src/Assets folder above " + Directory.GetCurrentDirectory());
                return 1;
            }
            Application.dataPath = assets;
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Application.persistentDataPath = Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, "CardGamePlayer");
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_HOST")))
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
            }

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            UnityEngine.Player.Start("SplashScene");
            while (!UnityEngine.Player.QuitRequested)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    UnityEngine.Player.Execute(line);
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                UnityEngine.Player.Run(1f / 60f);
            }
            UnityEngine.Player.Quit();
            Console.Out.Flush();
            // The project's own threads must not keep the process alive.
            Environment.Exit(0);
            return 0;
        }

        private static string FindAssets(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string assets = Path.Combine(dir.FullName, "src", "Assets");
                if (Directory.Exists(assets))
                {
                    return assets;
                }
            }
            return null;
        }
    }
}
