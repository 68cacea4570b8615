// Stand-in for Forge Networking (BeardedManStudios): its Task.Run, which runs the work on a worker thread.
using System;
using System.Threading;

namespace BeardedManStudios.Threading
{
    public class Task
    {
        public static Task Run(Action expression, int delayOrSleep = 0)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                if (delayOrSleep > 0)
                {
                    Thread.Sleep(delayOrSleep);
                }
                expression();
            });
            return new Task();
        }
    }
}
