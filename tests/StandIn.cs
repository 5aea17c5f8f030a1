using UnityEngine;
using Xunit;

// The stand-in for the engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty stand-in with no save files.
/// </summary>
public abstract class StandIn
{
    protected StandIn() => Host.Reset();

    protected static GameObject Thing(string name, string tag = "Untagged") => new GameObject(name) { tag = tag };

    /// <summary>
    /// Presses (down) or releases a button, then runs the frame that reads it.
    /// </summary>
    protected static void Press(string button, bool down = true)
    {
        Input.SetButton(button, down);
        Host.Frame(0.02f);
    }

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++) Host.Frame(deltaTime);
    }
}
