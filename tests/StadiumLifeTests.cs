/*
 * Drives the stadium scene through the Play harness and checks what the running game shows. "wait"
 * commands advance time and "click" commands tap named objects. The tests cover the screen after
 * the splash, tap and purchase effects, the moving decorations, fan spawning and reuse, fan
 * walking routes and sign animations. Small helpers read the fan pool, look components up by
 * object name, and measure spawns over a wait. Each test builds its own Play in a using
 * declaration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StadiumLifeTests
{
    // Every fan the spawner has made, walked-out ones included.
    static List<GameObject> Fans(Play p)
    {
        // Children are indexed directly rather than found by component, so inactive fans stay in
        // the list and Count is the size of the pool.
        Transform fans = p.Host.Find("Fans").transform;
        return Enumerable.Range(0, fans.childCount).Select(i => fans.GetChild(i).gameObject).ToList();
    }

    static T Get<T>(Play p, string name) where T : Component { return p.Host.Find(name).GetComponent<T>(); }

    static double FansSpawnedIn(Play p, float seconds)
    {
        // The spawn total is cumulative and counts reused fans too, so the difference is the
        // number of spawns during the wait, not the number of fan objects.
        double before = p.Game.fanController.GetTotalFansSpawned();
        p.Run("wait " + seconds);
        return p.Game.fanController.GetTotalFansSpawned() - before;
    }

    [Fact]
    public void TheStadiumLives()
    {
        using var p = new Play();
        // Show returns the screen as text, and the asserts search it for "Name: value" entries.
        p.Run("wait 4.5");
        string screen = p.Show();
        Assert.DoesNotContain("Splash", screen);
        Assert.Contains("InvestLabel: Invest", screen);
        Assert.Contains("Fan: <animated_fan_", screen);
        Assert.Equal(1, Get<UITexture>(p, "Pitch").mainTexture.width);
        Assert.Equal(1, Get<UITexture>(p, "Crowd").mainTexture.width);
        Assert.Equal(Screen.height - 120, Get<UIWidget>(p, "MainPanel").height);
        // The shadow must draw one queue below the foreground panel's first draw call and the
        // lights one above it, so the foreground sits between them.
        int front = Get<UIPanel>(p, "Foreground").drawCalls[0].renderQueue;
        Assert.Equal(front - 1, Get<Renderer>(p, "StadiumShadow").materials[0].renderQueue);
        Assert.Equal(front + 1, Get<Renderer>(p, "StadiumLights").materials[0].renderQueue);

        // The tap area is moved first so that the ring, after 40 taps, can be seen playing at that
        // same local position (100, -200).
        p.Host.Find("TapAreaContainer").transform.localPosition = new Vector3(100, -200);
        for (int i = 0; i < 40; i++) p.Run("click TapAreaContainer");
        ParticleSystem ring = Get<ParticleSystem>(p, "TapRing1");
        Assert.True(ring.isPlaying);
        Assert.Equal(new Vector3(100, -200), ring.transform.localPosition);
        // Investing and then buying must start the notes effect.
        p.Run("click InvestButton", "click BuyButton");
        Assert.True(Get<ParticleSystem>(p, "NotesEffect").isPlaying);

        // Blimps, banner and ticker each move on and jump back to their start.
        var seen = new List<float[]>();
        // Fifty-five one-second samples of four values: Blimp1's x, and the negated Blimp2 x,
        // banner UV x and ticker x.
        for (int i = 0; i < 55; i++)
        {
            p.Run("wait 1");
            seen.Add(new[] { p.Host.Find("Blimp1Texture").transform.position.x, -p.Host.Find("Blimp2Texture").transform.position.x,
                -Get<UITexture>(p, "Banner").uvRect.x, -p.Host.Find("Ticker").transform.position.x });
        }
        for (int k = 0; k < 4; k++)
        {
            // Each column needs one second where its value rose and another where it fell, which a
            // mover that stood still or only drifted one way cannot pass. IndexOf compares arrays
            // by reference, so it finds the sample's own row, and Skip(1) keeps index − 1 at zero
            // or above.
            Assert.Contains(seen.Skip(1), s => s[k] > seen[seen.IndexOf(s) - 1][k]);
            Assert.Contains(seen.Skip(1), s => s[k] < seen[seen.IndexOf(s) - 1][k]);
        }
        // Blimp1's height must stay within 6 of 400.
        Assert.InRange(p.Host.Find("Blimp1Texture").transform.position.y, 394, 406);
        // More than 25 fans have spawned but at most 4 objects exist, so walked-out fans are being
        // reused.
        Assert.True(p.Game.fanController.GetTotalFansSpawned() > 25 && Fans(p).Count <= 4);

        // Without managers about 4 or 5 fans arrive every 10 seconds; owning every manager raises
        // that to 8 to 10.
        Assert.InRange(FansSpawnedIn(p, 10), 4, 5);
        foreach (ManagerData manager in p.Game.managerController.GetAllManagers()) p.Game.managerController.PurchaseManager(manager);
        Assert.InRange(FansSpawnedIn(p, 10), 8, 10);
    }

    /// <summary>
    /// Four routes of four waypoints each: index 0 is the start and index 3 the end at y -89.
    /// Routes 2 and 3 mirror routes 0 and 1 in x, so every end point is different.
    /// </summary>
    static readonly Vector3[][] Routes =
    {
        new[] { new Vector3(-270, -230), new Vector3(-51, -250), new Vector3(-14, -220), new Vector3(-14, -89) },
        new[] { new Vector3(-270, -250), new Vector3(-60, -260), new Vector3(-5, -210), new Vector3(-5, -89) },
        new[] { new Vector3(270, -230), new Vector3(51, -250), new Vector3(14, -220), new Vector3(14, -89) },
        new[] { new Vector3(270, -250), new Vector3(60, -260), new Vector3(5, -210), new Vector3(5, -89) },
    };

    [Fact]
    public void AFanWalksItsWaypointsOutOfSightAndStartsAgainWhenReused()
    {
        using var p = new Play();
        while (Fans(p).Count == 0) p.Run("wait 0.05");
        GameObject fan = Fans(p)[0];
        var path = new List<Vector3>();
        do
        {
            // Positions are sampled every 0.05 s until the fan deactivates at the end of its walk.
            p.Run("wait 0.05");
            path.Add(fan.transform.localPosition);
        } while (fan.activeSelf);
        // The last recorded position picks the route; Single throws if no route, or more than one,
        // ends there.
        Vector3[] route = Routes.Single(r => r[3].Equals(path.Last()));
        // The first sample is one tick past the start and exactly 4 units from route[0] to three
        // decimals, so a fan moves 4 units per 0.05 s, which is 80 units a second.
        Assert.Equal(4, Vector2.Distance(route[0], path[0]), 3);
        // Distinct keeps first occurrences in order, so waypoints 1 to 3 must each be hit exactly
        // and in route order.
        Assert.Equal(route.Skip(1), path.Where(route.Contains).Distinct());
        // No step between consecutive samples may exceed 4 units, so the fan never jumps, even
        // when it turns at a waypoint.
        Assert.All(path.Skip(1).Select((at, i) => Vector2.Distance(at, path[i])), step => Assert.InRange(step, 0, 4.001f));

        while (!fan.activeSelf) p.Run("wait 0.05");
        // Once reactivated, the fan is back at one of the four starts with an animated fan sprite.
        Assert.Contains(Routes, r => r[0].Equals(fan.transform.localPosition));
        Assert.StartsWith("animated_fan_", fan.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void TheSpawnerStopsAt400FansAndReusesWalkedOnesOneAtATime()
    {
        using var p = new Play();
        // For 900 ticks, which is 45 seconds, every mover is disabled after each tick so that no
        // fan finishes its walk. The pool still stops at exactly 400 objects while the spawn total
        // passes 440.
        p.Game.fanController.SetData(new List<FanSpawnData> { new FanSpawnData { BaseSpawnRate = 0 } }, p.Game);
        for (int i = 0; i < 900; i++)
        {
            p.Run("wait 0.05");
            foreach (GameObject fan in Fans(p)) fan.GetComponent<WaypointMover>().enabled = false;
        }
        Assert.Equal(400, Fans(p).Count);
        Assert.True(p.Game.fanController.GetTotalFansSpawned() > 440);

        // With movers re-enabled, 5.5 s lets the stalled fans finish. Route 0 is about 220 + 48 +
        // 131 ≈ 399 units and route 1 about 405 units, roughly 5 s at 80 units a second.
        p.Game.fanController.SetData(new List<FanSpawnData> { new FanSpawnData { BaseSpawnRate = 3 } }, p.Game);
        foreach (GameObject fan in Fans(p)) fan.GetComponent<WaypointMover>().enabled = true;
        p.Run("wait 5.5");
        var active = new List<int>();
        // Over the next 10 s no more than two fans are active at once and the pool stays at 400,
        // so new spawns reuse walked-out objects.
        for (int i = 0; i < 200; i++)
        {
            p.Run("wait 0.05");
            active.Add(Fans(p).Count(f => f.activeSelf));
        }
        Assert.Equal(400, Fans(p).Count);
        Assert.InRange(active.Max(), 1, 2);
    }

    // The sprites a sign shows over the seconds, each with how long it stayed.
    static List<(string name, float seconds)> Shown(Play p, string sign, float seconds)
    {
        UISprite sprite = Get<UISprite>(p, sign);
        var runs = new List<(string name, float seconds)>();
        // t grows by Host.Step each pass, and the 1e-4 margin stops rounding in that running sum
        // from adding an extra sample at the end.
        for (float t = 0; t < seconds - 1e-4f; t += Host.Step)
        {
            // A new run starts whenever the sprite changes. The first run begins mid-animation and
            // the last may be cut off, so the timing checks skip them.
            if (runs.Count == 0 || runs[^1].name != sprite.spriteName) runs.Add((sprite.spriteName, 0));
            runs[^1] = (runs[^1].name, runs[^1].seconds + Host.Step);
            p.Run("wait 0.05");
        }
        return runs;
    }

    [Fact]
    public void ASignStepsThroughItsFramesAndWaitsBetweenLoops()
    {
        using var p = new Play();
        var passive = Shown(p, "TVSign", 8);
        // The passive sign shows frames 0 to 5 and then 0 and 1 again.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 0, 1 }.Select(i => "tv_passive_0000" + i), passive.Take(8).Select(r => r.name));
        // Frames 1 to 5 each last about 0.2 s. The run at index 6, frame 0 after the loop, lasts
        // about 3.25 s, so the pause between loops is held on frame 0.
        Assert.All(passive.Skip(1).Take(5), r => Assert.InRange(r.seconds, 0.19f, 0.26f));
        Assert.InRange(passive[6].seconds, 3.19f, 3.31f);

        p.Run("click TestTVButton");
        var active = Shown(p, "TestTVSign", 1.5f);
        // After frame 5 the active sign goes straight back to frame 0, and every whole run lasts
        // about 0.1 s.
        Assert.Equal("tv_active_00000", active[active.FindIndex(r => r.name == "tv_active_00005") + 1].name);
        Assert.All(active.Skip(1).SkipLast(1), r => Assert.InRange(r.seconds, 0.09f, 0.16f));
    }
}
