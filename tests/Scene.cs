using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the scene as Play builds it, on a data folder of its own, and runs commands.</summary>
public static class Scene
{
    public static string Build(string data = null)
    {
        data = data ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wuxia-test-" + Guid.NewGuid().ToString("N"));
        GameScene.Build(data);
        return data;
    }

    /// <summary>Runs each command as typed into Play; a command that fails fails the test.</summary>
    public static string Run(params string[] lines)
    {
        string all = "";
        foreach (string line in lines)
        {
            string output = Commands.Run(line);
            Assert.False(output.StartsWith("error:"), line + " -> " + output);
            all += output + "\n";
        }
        return all;
    }

    /// <summary>Runs the command and returns what the game printed meanwhile.</summary>
    public static string Printed(string line)
    {
        StringWriter log = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(log);
        try { Run(line); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    public static T Get<T>(int index = 0) where T : Component
    {
        return (T)Commands.Target(typeof(T).Name + "#" + index);
    }
}
