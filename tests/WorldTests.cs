/*
 * Tests for the endless terrain and the scrolling scenery, run frame by frame through the GameTest
 * helpers. Laid picks the segments currently placed in the world, and Platform picks a segment's
 * first show/hide object. The terrain tests use these to check pooling, stitching and hiding by
 * the randomizer. The scrolling test flips a path's Loop flag and checks where an object goes
 * after the last point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void TerrainIsPooledHandedOutStitchedAheadAndReturnedBehind()
    {
        FlatTerrainOnly();
        StartRun();
        TerrainSegment[] pool = Scene.Factory.SegmentPool.GetComponentsInChildren<TerrainSegment>();
        Assert.Equal(6, pool.Length);
        // Four of the six pooled segments are laid at the start, and the other two stay parked
        // low.
        TerrainSegment[] laid = Laid(pool);
        Assert.Equal(4, laid.Length);
        // The first segment's left stitch point must sit on the terrain root's x, to three
        // decimals.
        Assert.Equal(Scene.Terrain.transform.position.x, laid[0].transform.position.x + laid[0].LeftStitchPositionScaled.x, 3);
        Assert.All(laid, s => Assert.False(Platform(s).activeSelf));
        Assert.All(pool.Except(laid), s => Assert.True(Platform(s).activeSelf));

        // Over 600 frames the laid count may reach five, allowing one extra, while each right
        // stitch still meets the next left stitch.
        for (int frame = 0; frame < 600; frame++)
        {
            Engine.Frame();
            laid = Laid(pool);
            Assert.InRange(laid.Length, 4, 5);
            for (int i = 1; i < laid.Length; i++)
            {
                Assert.Equal(laid[i - 1].transform.position.x + laid[i - 1].RightStitchPositionScaled.x, laid[i].transform.position.x + laid[i].LeftStitchPositionScaled.x, 3);
            }
            Assert.InRange(Ninja.transform.position.x, laid[0].transform.position.x, laid.Last().transform.position.x);
        }
        Assert.True(Ninja.Alive);

        foreach (TerrainSegment segment in laid)
        {
            segment.GetComponent<TerrainRandomizer>().HideRate = 100;
        }
        // After N, every laid platform is active even with HideRate 100, so that rate shows them
        // here rather than hides them.
        Tap(KeyCode.N);
        Assert.All(laid, s => Assert.True(Platform(s).activeSelf));
    }

    [Fact]
    public void FactoryFollowsItsFixedDebugSequence()
    {
        // The laid segments, sorted by x, must follow these prefab indexes, where 3 gives the step
        // prefab.
        Scene.Factory.FixedDebugSequence = new[] { 3, 0, 1, 0 };
        Engine.Frame();
        string[] names = Laid(Scene.Factory.SegmentPool.GetComponentsInChildren<TerrainSegment>()).Select(s => s.name).ToArray();
        Assert.Equal(new[] { "Step Segment(Clone) (3)", "Flat Segment(Clone) (0)", "Flat Segment(Clone) (2)", "Flat Segment(Clone) (1)" }, names);
    }

    [Fact]
    public void FactoryWorksBeforeItsStartAndReportsAnEmptyPoolOrASegmentNotOut()
    {
        // No frame has run yet, so the factory's Start has not run, yet it still hands out a
        // segment.
        TerrainSegment segment = Scene.Factory.GetRandomSgement();
        Assert.NotNull(segment);
        Assert.Equal(2.85f, segment.Height, 3);

        // A bare factory with no prefabs returns null, and each failure is logged to the console
        // instead of stopping the test.
        TerrainSegmentFactory empty = new GameObject().AddComponent<TerrainSegmentFactory>();
        empty.SegmentPool = new GameObject();
        empty.SpawnableTerrainSegmentPrefabs = new List<TerrainSegment>();
        string log = Console(() => Assert.Null(empty.GetRandomSgement()));
        Assert.Contains("No available terrain segments", log);
        log = Console(() => empty.ReturnSegmentToPool(segment));
        Assert.Contains("not in unavailable list", log);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ScrollingObjectsFollowThePathThenLoopOrJumpBack(bool loop)
    {
        ScrollingObject cloud = Scene.ScrollingObject;
        List<PathPoint> points = Scene.PathPoints;
        cloud.transform.parent.GetComponent<ScrollingPath>().Loop = loop;
        // At speed 20 each leg finishes well within the 100-frame limit.
        cloud.ScrollingSpeed = 20;
        FramesUntil(() => cloud.CurrentPathTarget == points[2], 100);
        Assert.True((cloud.transform.position - points[1].transform.position).magnitude < 1);
        FramesUntil(() => cloud.CurrentPathTarget == points[0], 100);
        // With Loop on, the object is still near point 2 when its target wraps to point 0; with
        // Loop off, it has jumped back to point 0.
        Vector3 expected = (loop ? points[2] : points[0]).transform.position;
        Assert.True((cloud.transform.position - expected).magnitude < 1);
    }

    /// <summary>
    /// Segments above y -50 count as laid, and pooled ones sit below that.
    /// </summary>
    static TerrainSegment[] Laid(TerrainSegment[] pool) =>
        pool.Where(s => s.transform.position.y > -50).OrderBy(s => s.transform.position.x).ToArray();

    static GameObject Platform(TerrainSegment segment) => segment.GetComponent<TerrainRandomizer>().ShowHideTerrainObjects[0].gameObject;
}
