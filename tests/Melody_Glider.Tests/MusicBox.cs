using System.Diagnostics;
using Xunit;

namespace Melody_Glider.Tests;

/// <summary>
/// Starts the built program and types commands at the board's console, as its users do.
/// </summary>
internal static class MusicBox
{
    /// <summary>
    /// Types each command ("wait MS" pauses instead), ends the input and gives what the program
    /// printed; a throw in the program fails the test.
    /// </summary>
    public static string Run(params object[] steps)
    {
        var commands = steps.SelectMany(step => step as string[] ?? new[] { (string)step });
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Melody_Glider.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        foreach (string command in commands)
        {
            if (command.StartsWith("wait "))
                Thread.Sleep(int.Parse(command.Substring(5)));
            else
                process.StandardInput.WriteLine(command);
        }
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the program did not end");
        Assert.True(process.ExitCode == 0, output.Result + errors.Result);
        return output.Result;
    }

    /// <summary>A new empty folder to plug in as a formatted drive.</summary>
    public static string NewDrive()
    {
        string folder = Path.Combine(Path.GetTempPath(), "drive-" + Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Plugs in a new drive and opens the editor on a new melody.</summary>
    public static string[] NewMelody(string drive = null)
    {
        return new[] { "usb insert " + (drive ?? NewDrive()), "tap NewButton" };
    }

    /// <summary>Adds a note through the note window: its duration image, staff position, marks.</summary>
    public static string[] Add(string duration, int position, params string[] marks)
    {
        return new[] { "tap AddButton", "tap " + duration, "tap Note" + position }
            .Concat(marks.Select(mark => "tap " + mark)).Append("tap OKButton").ToArray();
    }

    /// <summary>Ten quarter notes up the scale from C: more than the staff shows at once.</summary>
    public static string[] TenQuarterNotes()
    {
        return Enumerable.Range(0, 10).SelectMany(i => Add("quarterNote", 7 + i % 7)).ToArray();
    }

    /// <summary>What each `screen` command printed, in order.</summary>
    public static string[] Screens(string output)
    {
        return output.Split("\nscreen ").Skip(1).Select(screen => string.Join("\n",
            screen.Split('\n').TakeWhile((line, i) => i == 0 || line.StartsWith("  ")))).ToArray();
    }

    /// <summary>The line of the child NAME on the last screen printed, or null.</summary>
    public static string Shown(string output, string name)
    {
        return Screens(output).Last().Split('\n').Select(line => line.Trim())
            .FirstOrDefault(line => line.Split(' ').ElementAtOrDefault(1) == name);
    }

    /// <summary>The lines that the program printed for its tones.</summary>
    public static string[] Tones(string output)
    {
        return output.Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("piezo ")).ToArray();
    }
}
