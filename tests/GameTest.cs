using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine and empty prefs, and fails when a script threw.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("[exception]"));
    }
}
