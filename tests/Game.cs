using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// The game as the README starts it, in a process of its own with its own data folder, driven by
/// the console's commands. It runs under libfaketime, reading the date from a file, so that a test
/// sets the day and moves it on while the game runs.
/// </summary>
sealed class Game : IDisposable
{
    public static readonly DateTime Wednesday = new DateTime(2026, 12, 16, 10, 0, 0);
    public static readonly DateTime Saturday = new DateTime(2026, 12, 19, 10, 0, 0);

    static readonly string fakeTime = Directory.GetDirectories("/usr/lib")
        .Select(d => Path.Combine(d, "faketime", "libfaketimeMT.so.1")).FirstOrDefault(File.Exists);

    readonly Process process;
    readonly List<string> lines = new List<string>();
    readonly string clock;
    public readonly string Data;
    /// <summary>What the game printed while it started and loaded the room.</summary>
    public string Started;
    double offset;
    int read, syncs;
    bool restarted;

    public Game(DateTime? date = null, string data = null, string checkUrl = null)
    {
        Data = data ?? Directory.CreateTempSubdirectory("dressup").FullName;
        clock = Path.Combine(Data, "clock");
        offset = Math.Ceiling(((date ?? Wednesday) - DateTime.Now).TotalSeconds);
        WriteClock();
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = Data;
        start.Environment["DRESSUP_CHECK_URL"] = checkUrl ?? "http://127.0.0.1:9/";
        start.Environment["LD_PRELOAD"] = fakeTime ?? throw new InvalidOperationException("libfaketime is not installed");
        start.Environment["FAKETIME_TIMESTAMP_FILE"] = clock;
        start.Environment["FAKETIME_NO_CACHE"] = "1";
        // Faked together with the date, else .NET's sleeps end at once.
        start.Environment["FAKETIME_DONT_FAKE_MONOTONIC"] = "0";
        process = Process.Start(start);
        // A thread of its own reads the game, so that tests waiting in parallel cannot starve it.
        new Thread(() =>
        {
            string line;
            do
            {
                try { line = process.StandardOutput.ReadLine(); }
                catch (Exception) { line = null; }
                lock (lines)
                {
                    lines.Add(line ?? "> exit");
                    Monitor.PulseAll(lines);
                }
            }
            while (line != null);
        }) { IsBackground = true }.Start();
    }

    /// <summary>Starts the game and waits for the room to load.</summary>
    public static Game InRoom(DateTime? date = null)
    {
        Game game = new Game(date);
        game.Started = game.Run("wait 3.5");
        return game;
    }

    public DateTime Now { get { return DateTime.Now.AddSeconds(offset); } }

    void WriteClock() { File.WriteAllText(clock, (offset < 0 ? "" : "+") + ((long)offset).ToString(CultureInfo.InvariantCulture)); }

    /// <summary>Moves the game's date on.</summary>
    public void Days(double days)
    {
        offset += days * 86400;
        WriteClock();
    }

    /// <summary>Types the commands and returns what the game printed while it ran them.</summary>
    public string Run(params string[] commands)
    {
        foreach (string command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("wait 0");
        process.StandardInput.Flush();
        syncs++;
        lock (lines)
        {
            while (lines.Count(l => l == "> wait 0" || l == "> exit") < syncs)
                if (!Monitor.Wait(lines, 120000)) throw new TimeoutException(string.Join("\n", lines));
            string output = string.Join("\n", lines.Skip(read));
            read = lines.Count;
            return output;
        }
    }

    /// <summary>The "show" line of the object.</summary>
    public string Show(string name)
    {
        return Run("show " + name).Split('\n').First(l => l.StartsWith(name.Split('/').Last() + ":") || l.StartsWith("error"));
    }

    public static float[] Vector(string line, string key)
    {
        Match m = Regex.Match(line, key + @" \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)");
        return Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    public static float Number(string line, string key)
    {
        return float.Parse(Regex.Match(line, key + @" (-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    /// <summary>Ends the game and starts it again on the same data, the given days later.</summary>
    public Game Restart(double days = 0)
    {
        Quit();
        restarted = true;
        Game next = new Game(Now.AddDays(days), Data);
        next.Started = next.Run("wait 3.5");
        return next;
    }

    public string Quit()
    {
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        process.WaitForExit(60000);
        lock (lines) return string.Join("\n", lines.Skip(read));
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.Dispose();
        if (!restarted) Directory.Delete(Data, true);
    }
}
