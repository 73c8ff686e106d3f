/*
 * Runs LateCall inside EngineHost itself, with no game process, stepping frames by hand. The call
 * must wait for its condition, run exactly once, and then leave no object named LateCall.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LateCallTests
{
    [Fact]
    public void LateCallRunsOnceInTheFirstFrameItsConditionHoldsThenGoes()
    {
        EngineHost.Reset();
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-test-latecall");
        bool ready = false;
        int calls = 0;
        EngineHost.Run(() => LateCall.Create().Call(() => ready, () => calls++));
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal(0, calls);
        ready = true;
        EngineHost.Frame();
        Assert.Equal(1, calls);
        EngineHost.Frame();
        Assert.Equal(1, calls);
        Assert.DoesNotContain(EngineHost.Objects, o => o.name == nameof(LateCall));
    }
}
