// The example that does the engine's part for this game: builds and loads the scene, then runs 60 frames a second
// of real time, applying the commands typed on standard input between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Load();

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        long frames = 0;
        Commands commands = null;
        void Frame()
        {
            if (!commands.Paused) Engine.Step();
            frames++;
            long wait = frames * 1000 / 60 - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
        commands = new Commands(count => { for (int i = 0; i < count; i++) Frame(); });

        while (true)
        {
            if (lines.TryTake(out string line))
            {
                if (!commands.Execute(line)) break;
            }
            else if (lines.IsCompleted) break;
            else Frame();
        }
        Engine.Quit();
    }
}
