// Each test builds the example's scene and runs its frames, as the start does.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets a freshly built scene; the
    /// scene is shared static state, which is why parallel runs are turned off.
    /// </summary>
    protected SceneTest() => GameScene.Build();

    protected static GameObject Find(string name) => GameScene.Find(name);
    protected static T Find<T>(string name) where T : Component => GameScene.Find<T>(name);
    protected static Transform Bird => Find("Bird").transform;
    protected static void Run(float seconds) => GameScene.Run(seconds);
    protected static void Send(string name, string message) => Find(name).transform.SendMessage(message);

    /// <summary>
    /// The button and axis hold for the whole span and are then cleared, so later runs have no
    /// input; fly false gives turning alone.
    /// </summary>
    protected static void Hold(float seconds, bool fly = true, float horizontal = 0)
    {
        if (fly)
            Input.buttons.Add("Fly");
        Input.axes["Horizontal"] = horizontal;
        Run(seconds);
        Input.buttons.Clear();
        Input.axes.Clear();
    }

    // Runs frames until the scene reaches that state; fails after maxSeconds.
    protected static void RunUntil(Func<bool> reached, float maxSeconds = 60)
    {
        // The state is checked before each frame, so one already reached runs no frame; t adds up
        // only frame time.
        for (float t = 0; !reached(); t += GameScene.FrameTime)
        {
            Assert.True(t < maxSeconds, "the scene did not get there in time");
            Engine.Frame(GameScene.FrameTime);
        }
    }

    // Plays the opening to its end: the bird is shown, resumed and navigating.
    protected static void StartFlight()
    {
        // Waits, taps Fly, then runs until the opening component is removed.
        Run(3.5f);
        Hold(0.1f);
        RunUntil(() => Find("Opening").GetComponent<opening>() == null);
    }

    protected static void FlyIntoFirstBalloon()
    {
        StartFlight();
        Input.buttons.Add("Fly");
        // Flying stops once z reaches 380, which the balloon tests take as being inside; it fails
        // after 10 s.
        RunUntil(() => Bird.position.z >= 380, 10);
        Input.buttons.Clear();
    }

    /// <summary>
    /// Compares by straight-line distance, within 0.01 by default.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");

    protected static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
}
