/*
 * Each Run starts the built example.dll as a dotnet child process, with GAME_DATA_PATH set to this
 * instance's temp folder and LANG set from Lang. It writes the commands to standard input and
 * keeps the whole standard output. The constructor seeds prefs.json and database.json in that
 * folder before any run, and Pref, Coins and Database read them back afterwards. All, After,
 * Screen and Where split Output at the "> command" line each command gets and return the text that
 * follows. Parallel test runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through example/ with a data folder of its own, types the commands, and keeps
/// what it printed.
/// </summary>
public class Play
{
    public static readonly string[] Menu = { "wait 1" };
    public static readonly string[] RandomGame = { "wait 1", "MenuPanel.OnClickLoadRandomGame", "wait 1", "GamePlayPanel.OnClickTabToStart" };
    public static readonly string[] PredefinedGame = { "wait 1", "MenuPanel.OnClickLoadPredefinedGame", "wait 1", "GamePlayPanel.OnClickTabToStart" };
    public static readonly string[] Fall = { "hit Hole", "wait 1" };

    /// <summary>
    /// The Guid in N format is 32 hex digits with no hyphens, giving each Play a folder of its own.
    /// </summary>
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public string Output { get; private set; }

    /// <summary>
    /// The phone's language, which sets the culture.
    /// </summary>
    public string Lang = "C.UTF-8";

    /// <summary>
    /// prefs: the saved PlayerPrefs ("today" stands for today's start, so no daily reward is due);
    /// database: the server's tree.
    /// </summary>
    public Play(string prefs = null, string database = null)
    {
        Directory.CreateDirectory(DataPath);
        if (prefs != null)
        {
            // Every occurrence of "today" is replaced, so a test may only use that word as this
            // placeholder.
            prefs = prefs.Replace("today", Day(0));
            File.WriteAllText(Path.Combine(DataPath, "prefs.json"), prefs);
        }
        if (database != null) File.WriteAllText(Path.Combine(DataPath, "database.json"), database);
    }

    public static string Day(double daysAgo)
    {
        // The extra minute puts Day(0) just before now. The invariant culture keeps colons and
        // dashes whatever culture the test machine uses.
        return "\"last_start\": \"" + DateTime.Now.AddDays(-daysAgo).AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"";
    }

    /// <summary>
    /// Re-reads the file on every call, so it reflects the last Run. A missing key makes
    /// GetProperty throw.
    /// </summary>
    public JsonElement Pref(string key) => JsonDocument.Parse(File.ReadAllText(Path.Combine(DataPath, "prefs.json"))).RootElement.GetProperty(key);

    public int Coins => Pref("coins").GetInt32();

    public string Database => File.ReadAllText(Path.Combine(DataPath, "database.json"));

    public Play Run(params object[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["GAME_DATA_PATH"] = DataPath;
        start.Environment["LANG"] = Lang;
        using (var process = Process.Start(start))
        {
            // Reading starts before any input is written, so a full output pipe cannot stall the
            // game while commands are still being sent.
            var output = process.StandardOutput.ReadToEndAsync();
            // Each command is a string or a string[] of commands, flattened in order; any other
            // type fails the cast.
            foreach (var command in commands.SelectMany(c => c as string[] ?? new[] { (string)c }))
            {
                process.StandardInput.WriteLine(command);
            }
            // Closing input marks the end of the script. The game must exit within 120 seconds, or
            // the assertion fails.
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(120000), "the game did not end");
            Output = output.Result;
        }
        // Any printed exception fails the run, even if no later assertion would notice it.
        Assert.DoesNotContain("Exception: ", Output);
        return this;
    }

    /// <summary>
    /// What each such command printed, in order.
    /// </summary>
    public List<string> All(string command)
    {
        var found = new List<string>();
        var marker = "> " + command + "\n";
        for (int start = Output.IndexOf(marker); start >= 0; start = Output.IndexOf(marker, start + 1))
        {
            // The search starts at the marker's own newline, so a command that printed nothing
            // yields "". Example: with Output "> screen\nA\nB\n> wait", start is 0, end is 12, and
            // the slice of length 12-0-9+1 is "A\nB\n".
            int end = Output.IndexOf("\n> ", start + marker.Length - 1);
            found.Add(end < 0 ? Output.Substring(start + marker.Length) : Output.Substring(start + marker.Length, end - start - marker.Length + 1));
        }
        // Asking for a command that was never sent fails at once instead of returning an empty
        // list.
        Assert.True(found.Count > 0, "no command " + command);
        return found;
    }

    public string After(string command) => All(command).Last();

    public string Screen => After("screen");

    /// <summary>
    /// The numbers of a `where` line's "position", "rotation" or "scale", the n-th such command.
    /// </summary>
    public float[] Where(string name, string what = "position", int n = -1)
    {
        var outputs = All("where " + name);
        // A negative n counts from the end, so -1 is the latest read and 0 the first.
        var line = outputs[n < 0 ? outputs.Count + n : n];
        var match = Regex.Match(line, what + @" \(([^)]*)\)");
        Assert.True(match.Success, line);
        // "position (1.00, 2.50, 0.00)" gives [1, 2.5, 0], each value parsed in the invariant
        // culture.
        return match.Groups[1].Value.Split(", ").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>
    /// The part is escaped, so dots, brackets and parentheses in it match literally.
    /// </summary>
    public static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;
}
