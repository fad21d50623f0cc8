using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the example after another on the same saved prefs, with what they print.
/// </summary>
public abstract class Session : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    Host host;

    protected Session()
    {
        Console.SetOut(output);
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected int Count(string text)
    {
        return Output.Split('\n').Count(line => line.Contains(text));
    }

    /// <summary>
    /// Saved prefs for the next start, as "int key value" lines.
    /// </summary>
    protected void Prefs(params string[] lines)
    {
        File.AppendAllLines(prefs, lines.Select(line => string.Join("\t", line.Split(' '))));
    }

    protected void Start(bool freeMode = false)
    {
        if (host != null)
            host.Exit();
        host = new Host(prefs, freeMode);
    }

    protected void Do(params string[] lines)
    {
        foreach (var line in lines)
            host.Do(line);
    }

    protected static T Ability<T>() where T : Ability
    {
        return Player.Instance.GetAbility<T>();
    }

    protected static T Find<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static bool Shown(string path)
    {
        return GameObject.Find(path).activeInHierarchy;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        // The engine logs what a script throws, and no run may throw.
        Assert.DoesNotContain("Exception:", Output);
    }
}
