// The start: a short console host that does Unity's part for the project's scripts.
using System;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("SplashScene");
        }
    }
}
