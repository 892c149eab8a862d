// Shared by the tests: a save file, a session brought to the main menu, the `screen` line of an object, and the
// lines the native SDK stand-in prints to standard output while an action runs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

static class PlayerDriver
{
    public static string Dir()
    {
        string d = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    /// <summary>A new folder holding a save file as the game writes it: 20 level scores, 20 record sums, language, sound on.</summary>
    public static string Saved(string lang, params int[] sums)
    {
        string dir = Dir();
        using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "gamedata.unity"))))
        {
            for (int i = 0; i < 40; i++) w.Write(i >= 20 && i - 20 < sums.Length ? sums[i - 20] : 0);
            w.Write(lang);
            w.Write(true);
        }
        return dir;
    }

    /// <summary>Starts with --data dir (a new folder by default) and waits past the logo to the menu.</summary>
    public static Session Menu(string dir = null, params string[] args)
    {
        Unhook();
        Session s = new Session(new[] { "--data", dir ?? Dir() }.Concat(args).ToArray());
        s.Run("wait 6.5");
        return s;
    }

    /// <summary>
    /// Drops the score callbacks that scenes of an earlier session left registered (a new process
    /// starts without them; one called after its scene is gone throws through the native SDK).
    /// </summary>
    public static void Unhook()
    {
        foreach (string f in new[] { "submit_scores_result_", "get_scores_result_" })
            typeof(TalriNix.SDK.ProfileManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>The line `screen` prints for that object, or null when no camera shows it.</summary>
    public static string Line(Session s, string name)
    {
        int from = s.Output.Count;
        s.Run("screen");
        return s.Output.Skip(from).FirstOrDefault(l => l.StartsWith(name + " "));
    }

    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int open(string path, int flags, int mode);
    [DllImport("libc")] static extern int close(int fd);

    /// <summary>Runs the action with standard output (where the SDK stand-in logs) going to a file.</summary>
    public static string Native(Action run)
    {
        string file = Path.GetTempFileName();
        int saved = dup(1), fd = open(file, 0x241, 420); // O_WRONLY | O_CREAT | O_TRUNC, 0644
        dup2(fd, 1);
        close(fd);
        try { run(); }
        finally { dup2(saved, 1); close(saved); }
        return File.ReadAllText(file);
    }
}
