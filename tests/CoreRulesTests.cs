/*
 * Checks two core rules: how DoubleFormatter turns a number into text at each size, and how
 * EventManager keeps listeners by event name, including changes made while an event is being
 * triggered and when the scene is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreRulesTests
{
    [Theory]
    [InlineData(10, "10")]
    [InlineData(0.6, "0.6")]
    [InlineData(12.345, "12.35")]
    [InlineData(1234, "1,234")]
    [InlineData(999999.9, "999,999")]
    [InlineData(1500000, "1.50 Million")]
    [InlineData(2.5e9, "2.50 Billion")]
    [InlineData(1e12, "1.00 Trillion")]
    public void DoubleFormatterFormatsEachRange(double value, string expected)
    {
        // The rows show two-decimal rounding below a thousand, whole numbers with thousands
        // separators below a million (999999.9 becomes 999,999, not rounded up), and named units
        // with two decimals from a million up.
        Assert.Equal(expected, DoubleFormatter.Format(value));
    }

    static void NewEventManager()
    {
        Frames.UnloadScene();
        // Unloading the scene first gives each test one fresh EventManager with no listeners.
        new GameObject("EventManager").AddComponent<EventManager>();
    }

    [Fact]
    public void EventManagerAddsAListenerOnceAndCountsChangesDuringATriggerFromTheNextOne()
    {
        NewEventManager();
        var heard = new List<string>();
        System.Action<EventManager.BaseEventArgs> late = a => heard.Add("late");
        System.Action<EventManager.BaseEventArgs> second = a => heard.Add("second");
        System.Action<EventManager.BaseEventArgs> first = null;
        first = a => { heard.Add("first"); EventManager.StopListening("e", second); EventManager.StartListening("e", late); EventManager.StopListening("e", first); };
        EventManager.StartListening("e", first);
        EventManager.StartListening("e", second);
        // Adding the same listener a second time changes nothing, so each listener runs once per
        // trigger.
        EventManager.StartListening("e", first);
        EventManager.StartListening("e", second);

        EventManager.TriggerEvent("nobody", null);
        // An unknown event name triggers nothing. During this trigger, first removes second and
        // itself and adds late, yet second still runs here and late waits for the next trigger.
        EventManager.TriggerEvent("e", null);
        Assert.Equal(new[] { "first", "second" }, heard);
        EventManager.TriggerEvent("e", null);
        Assert.Equal(new[] { "first", "second", "late" }, heard);
    }

    [Fact]
    public void ASceneBuiltAnewDoesNotReachTheOldScenesListeners()
    {
        NewEventManager();
        int heard = 0;
        EventManager.StartListening("e", a => heard++);
        NewEventManager();
        EventManager.TriggerEvent("e", null);
        Assert.Equal(0, heard);
    }
}
