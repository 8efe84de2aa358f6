using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A launch of the game as a player starts it, on a settings file of its own; Run types commands
/// and gives back what the game printed meanwhile.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "bowling-test-" + Guid.NewGuid() + ".json");

    protected readonly string launched;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsFile);
        Console.SetOut(output);
        launched = Launch();
    }

    /// <summary>Starts the program anew on the same settings file; gives what it printed.</summary>
    protected string Launch()
    {
        int start = output.GetStringBuilder().Length;
        Scene.Build();
        Engine.Frame();
        return output.ToString().Substring(start);
    }

    protected static UIManager UI => GameManager.instance.GetUIManager();

    protected string Run(params string[] lines) => Printed(() =>
    {
        foreach (string line in lines) Commands.Run(line);
    });

    /// <summary>What the game printed while the action ran.</summary>
    protected string Printed(Action action)
    {
        int start = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(start);
    }

    /// <summary>The active panels, as 'show' lists them.</summary>
    protected string Panels() => Run("show").Split('\n').First(l => l.StartsWith("panels: ")).Substring(8).Trim();

    /// <summary>The text that 'show' prints for an object, or null.</summary>
    protected string Shown(string name) => Shown(new[] { name })[0];

    protected string[] Shown(params string[] names)
    {
        string[] lines = Run("show").Split('\n').Select(l => l.Trim()).ToArray();
        return names.Select(n => lines.FirstOrDefault(l => l.StartsWith(n + ": "))?.Substring(n.Length + 2)).ToArray();
    }

    public void Dispose()
    {
        Engine.Unload();
        Console.SetOut(console);
        File.Delete(prefsFile);
    }
}
