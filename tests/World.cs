using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and an empty prefs file of its own.
/// </summary>
public abstract class World : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected World()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = prefs;
        PlayerPrefs.DeleteAll();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }
}
