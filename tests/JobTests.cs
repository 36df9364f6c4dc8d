using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, played through the start's scenes and commands.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        Game.Start();
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Game.Run(command);
    }

    [Fact]
    public void ChoosingALevelDropsTheMenuAndLoadsTheLevelFourSecondsLater()
    {
        var bodies = UnityEngine.Object.FindObjectsOfType<Rigidbody>();
        Assert.Equal(3, Array.FindAll(bodies, b => !b.useGravity).Length);
        Play("click menu LoadLevel 1");
        Assert.True(Array.TrueForAll(bodies, b => b.useGravity));
        Play("wait 3.9");
        Assert.Null(GameObject.Find("player"));
        Play("wait 0.2");
        Assert.NotNull(GameObject.Find("player"));
        Assert.Null(GameObject.Find("menu"));
    }
}
