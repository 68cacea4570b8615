// Stand-in for Forge Networking (BeardedManStudios): its Task.Run, which runs the work on a worker thread.
// One worker here, which runs the work in the order it was handed in, as the responses arrived.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace BeardedManStudios.Threading
{
    public class Task
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Task()
        {
            Thread worker = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception)
                    {
                        // as on a worker thread of its own, a failed work item ends alone
                    }
                }
            });
            worker.IsBackground = true;
            worker.Name = "Forge Task";
            worker.Start();
        }

        public static Task Run(Action expression, int delayOrSleep = 0)
        {
            work.Add(() =>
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
