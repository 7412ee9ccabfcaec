using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Each test starts the player afresh, types its commands and reads what the last show printed.</summary>
public class PlayerTests
{
    static string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var player = Process.Start(start);
        player.StandardInput.Write(string.Join("\n", commands) + "\n");
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }

    /// <summary>The value of the last line `NAME: value` printed.</summary>
    static string Value(string output, string name)
    {
        return output.Split('\n').Last(line => line.StartsWith(name + ": ")).Substring(name.Length + 2).TrimEnd('\r');
    }

    static string[] Shown(string output)
    {
        return Value(output, "shown").Split(' ');
    }

    [Fact]
    public void LevelOneLoadsFromTheMenuAndCountsDown()
    {
        string output = Play("click playButtonMethod", "click oilButtonMethod", "click level1_ButtonMethod", "wait 5", "speed 50", "wait 1", "show");
        Assert.Contains("scene 1, time scale 1", output);
        Assert.Equal("56", Value(output, "timerText"));
        Assert.DoesNotContain("MapPanel", Shown(output));
        Assert.Equal("50", Value(output, "kph"));
        Assert.Equal("31", Value(output, "mph"));
    }

    [Fact]
    public void EnteringTheCurrentBayShowsTheNextAndRaisesAWall()
    {
        string output = Play("click level1_ButtonMethod", "enter parking1", "wait 0.1", "show", "exit", "enter parking1", "wait 0.1", "show");
        Assert.Contains("parking2", Shown(output));
        Assert.DoesNotContain("parking3", Shown(output));
        Assert.Equal(new[] { "parkingWall1" }, Shown(output).Where(name => name.StartsWith("parkingWall")));

        output = Play("click level1_ButtonMethod", "enter parking1", "wait 0.1", "enter parking2", "wait 0.1", "enter parking3", "wait 0.1", "enter parking4", "wait 0.1", "show");
        Assert.Equal(8, Shown(output).Count(name => name.StartsWith("parking") && name != "parkingSpot"));
    }
}
