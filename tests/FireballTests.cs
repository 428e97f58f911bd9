/*
 * Checks a lone fireball's flight and lifetime, frame by frame, in a scene of its own.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FireballTests
{
    // A fireball flies along its own x axis at 10 a second and is gone after 5 s.
    [Fact]
    public void FliesAlongItsXAxisThenGoes()
    {
        Host.Reset(0);
        BouleDeFeu boule = null;
        Host.AddScene("Test", () => boule = new GameObject("Boule").AddComponent<BouleDeFeu>());
        Host.Load("Test");
        // A yaw of 90 turns the local x axis to world -z, so 60 frames at 10 a second end at z
        // -10.
        boule.transform.eulerAngles = new Vector3(0, 90, 0);
        for (int i = 0; i < 60; i++)
        {
            Host.Frame(1 / 60f);
        }
        Assert.Equal(0, boule.transform.position.x, 2);
        Assert.Equal(-10, boule.transform.position.z, 2);
        // After 298 frames in all, just under 5 s, the fireball is still there; four more frames
        // pass 5 s.
        for (int i = 0; i < 4 * 60 - 2; i++)
        {
            Host.Frame(1 / 60f);
        }
        Assert.True(boule);
        for (int i = 0; i < 4; i++)
        {
            Host.Frame(1 / 60f);
        }
        Assert.False(boule);
    }
}
