using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with its own preferences file.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        File.Delete(prefsFile);
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(prefsFile);
    }
}
