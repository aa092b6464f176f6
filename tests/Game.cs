using System;
using System.IO;
using ContentServerStandIn;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The content server stand-in on a free port, shared by a test class.</summary>
public sealed class ServerFixture : IDisposable
{
    public readonly ContentServer Server = new ContentServer();

    public void Dispose()
    {
        Server.Dispose();
    }
}

/// <summary>Drives the example host as a player would: a fresh install, then host commands.</summary>
public static class Game
{
    /// <summary>Launches SCENE on a fresh device (or on DATA, a device used before).</summary>
    public static string Launch(string scene, string server, string data = null, string arguments = null, bool online = true)
    {
        data ??= Directory.CreateTempSubdirectory("example-test").FullName;
        Program.Start(scene, server ?? "http://127.0.0.1:9", data, arguments);
        if (!online)
        {
            Program.Command("offline");
        }
        return data;
    }

    /// <summary>Runs each command in turn; returns what the last one printed.</summary>
    public static string Do(params string[] commands)
    {
        string shown = "";
        foreach (string command in commands)
        {
            shown = Program.Command(command);
        }
        return shown;
    }
}
