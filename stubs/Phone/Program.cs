// The phone's launcher: starts the app, then reads one command a line from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace OBDAVEL.Phone
{
    static class Program
    {
        static int Main()
        {
            var phone = Phone.Boot(Environment.GetEnvironmentVariable("OBDAVEL_SERVER"), Console.Out);
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();
            while (!phone.Closed)
            {
                if (commands.TryTake(out var command)) phone.Do(command);
                else phone.RunUntil(() => phone.Closed || commands.Count > 0, 50);
            }
            return 0;
        }
    }
}
